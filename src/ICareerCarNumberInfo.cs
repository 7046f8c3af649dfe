/*
 * An id-keyed car number resource that gives the number as an int and as strings, plus digit
 * sprites and per-digit offsets.
 */
using UnityEngine;
using DORNEMEX;

public interface ICareerCarNumberInfo: IIdResourceType<CareerCarNumberId> {
	
	int carNumber { get; }
	string carNumberString { get; }
	string menuNumberString { get; }
   Sprite tensDigitNumTexture { get; }
   Sprite numTexture { get; }
	float tensDigitOffset { get; }
	float onesDigitOffset { get; }
}
