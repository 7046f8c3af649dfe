/*
 * Base MonoBehaviour that only gives subclasses one inspector-assigned root GameObject.
 */
using UnityEngine;

public class ACautionController : MonoBehaviour
{
	#pragma warning disable 649
	[SerializeField] protected GameObject root;
	#pragma warning restore 649
}
