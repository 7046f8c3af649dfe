using System;
using UnityEngine;
using DORNEMEX;

/// <summary>
/// Editor-authored driver persona. assetId names the persona whose art (headshot, number, car
/// appearances) it uses; left empty, the persona uses its own id.
/// </summary>
[Serializable]
[CreateAssetMenu(fileName = "New Persona.asset", menuName = "DORNEMEX/Persona")]
public class Persona : ScriptableObject, IPersona
{
    [SerializeField]
    private PersonaId       _id;

    [SerializeField]
    private PersonaId       _asset_id;

    [SerializeField]
    private string          _first_name;

    [SerializeField]
    private string          _last_name;

    [SerializeField]
    private string          _twitter_handle;

    [SerializeField]
    private bool            _is_verified_player;

    [SerializeField]
    private string          _home_town;

    [SerializeField]
    private string          _car_number_string;

    [SerializeField]
    private string          _star_driver_asset_name;

    [SerializeField]
    private TextAsset       _character_preset;

    [SerializeField]
    private AISkill         _ai_skill;

    [SerializeField]
    private bool            _player_selectable;

    /// <summary>
    /// Empty when the persona is never locked.
    /// </summary>
    [SerializeField]
    private string          _unlock_key;

    public PersonaId id { get { return _id; } }
    public PersonaId assetId { get { return PersonaId.IsValid(_asset_id) ? _asset_id : _id; } }

    /// <summary>
    /// Trim drops the space when either name part is empty.
    /// </summary>
    public string driverName { get { return string.Format("{0} {1}", _first_name, _last_name).Trim(); } }
    public string firstName { get { return _first_name; } }
    public string lastName { get { return _last_name; } }
    public string twitterHandle { get { return _twitter_handle; } }
    public bool isVerifiedPlayer { get { return _is_verified_player; } }
    public string homeTown { get { return _home_town; } }
    public string carNumberString { get { return _car_number_string; } }
    public string starDriverAssetName { get { return _star_driver_asset_name; } }
    public TextAsset characterPreset { get { return _character_preset; } }
    public AISkill aiSkill { get { return _ai_skill; } }
    public bool playerSelectable { get { return _player_selectable; } }
    public string unlockKey { get { return _unlock_key; } }

    /// <summary>
    /// Orders by last name, then first name; culture-sensitive like the other name sorts.
    /// </summary>
    public static int SortByLastName(IPersona a, IPersona b)
    {
        int ret = string.Compare(a.lastName, b.lastName);
        if (ret != 0)
        {
            return ret;
        }

        return string.Compare(a.firstName, b.firstName);
    }
}
