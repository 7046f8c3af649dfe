using System;
using UnityEngine;

/// <summary>
/// Editor-authored car number for the player's car: the number, its texts and the number art.
/// A two-digit number can come as separate tens and ones images, each offset by a fraction of the
/// image width; a single image is used when there is no tens image.
/// </summary>
[Serializable]
[CreateAssetMenu(fileName = "New Career Car Number.asset", menuName = "DORNEMEX/Career/Career Car Number")]
public class CareerCarNumberInfo : ScriptableObject, ICareerCarNumberInfo
{
    [SerializeField]
    private CareerCarNumberId   _id;

    [SerializeField]
    private int                 _carNumber;

    [SerializeField]
    private string              _carNumberString;

    [SerializeField]
    private string              _menuNumberString;

    [SerializeField]
    private Sprite              _tensDigitNumTexture;

    [SerializeField]
    private Sprite              _numTexture;

    [SerializeField]
    private float               _tensDigitOffset;

    [SerializeField]
    private float               _onesDigitOffset;

    public CareerCarNumberId id { get { return _id; } }
    public int carNumber { get { return _carNumber; } }
    public string carNumberString { get { return _carNumberString; } }
    public string menuNumberString { get { return _menuNumberString; } }
    public Sprite tensDigitNumTexture { get { return _tensDigitNumTexture; } }
    public Sprite numTexture { get { return _numTexture; } }
    public float tensDigitOffset { get { return _tensDigitOffset; } }
    public float onesDigitOffset { get { return _onesDigitOffset; } }
}
