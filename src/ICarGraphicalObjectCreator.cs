/*
 * Builds the visuals for a car: its shell GameObject, and its wheels by index.
 */
using UnityEngine;

public interface ICarGraphicalObjectCreator {
   GameObject MakeCarShell( int car_idx);
   IGfxWheel MakeCarWheel( int car_idx, int wheel_idx);
}
