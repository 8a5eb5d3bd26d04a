/*
 * Four loading modes: normal or additive, each in a plain or async form.
 */
using UnityEngine;

public enum LoadingType
{
	Normal,
	Async,
	Additive,
	AdditiveAsync,
}
