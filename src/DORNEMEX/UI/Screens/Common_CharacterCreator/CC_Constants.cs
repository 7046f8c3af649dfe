/*
 * Defines the string constants for the character-creator fields, most as an id paired with a
 * display label, plus a small value type that carries a field id together with the name text
 * entered for it.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using System;
using DORNEMEX.Types;
using DORNEMEX.UI.MachUI;
using DORNEMEX.UI.Elements.MachElements;
using DORNEMEX.UI.ElementControllers.MachElementControllers;

namespace DORNEMEX.UI.Screens.Common_CharacterCreator
{
    class CC_Constants
    {        
        public const string FIRST_NAME_ENTRY_ID = "FirstName";
        public const string FIRST_NAME_ENTRY_LABEL = "First Name";
        public const string LAST_NAME_ENTRY_ID = "LastName";
        public const string LAST_NAME_ENTRY_LABEL = "Last Name";
        public const string PRESET_ID = "Preset";
        /// <summary>
        /// The label values start with two spaces and the ids do not. Several labels repeat between
        /// the outfit and hat groups ("  Style", "  Primary"), so only the ids tell the fields
        /// apart.
        /// </summary>
        public const string PRESET_LABEL = "  Preset";
        public const string OUTFIT_STYLE_ID = "Outfit Style";
        public const string OUTFIT_STYLE_LABEL = "  Style";
        public const string OUTFIT_COLOR1_ID = "Outfit Color 1";
        public const string OUTFIT_COLOR1_LABEL = "  Primary";
        public const string OUTFIT_COLOR2_ID = "Outfit Color 2";
        public const string OUTFIT_COLOR2_LABEL = "  Secondary";
        public const string OUTFIT_COLOR3_ID = "Outfit Color 3";
        public const string OUTFIT_COLOR3_LABEL = "  Accent";
        public const string OUTFIT_HAT_PINSTRIPE_ID = "Hat Pinstripe";
        public const string OUTFIT_HAT_PINSTRIPE_LABEL = "  Style";
        public const string OUTFIT_HAT_COLOR1_ID = "Hat Color 1";
        public const string OUTFIT_HAT_COLOR1_LABEL = "  Primary";
        public const string OUTFIT_HAT_COLOR2_ID = "Hat Color 2";
        public const string OUTFIT_HAT_COLOR2_LABEL = "  Secondary";
        public const string OUTFIT_HAT_COLOR3_ID = "Hat Color 3";
        public const string OUTFIT_HAT_COLOR3_LABEL = "  Accent";
        /// <summary>
        /// From here on the constants are ids only, with no _LABEL partner, and these ids keep the
        /// two leading spaces. Any comparison against them must include those spaces.
        /// </summary>
        public const string OUTFIT_HAT_DECAL_ID = "  Helmet Decal";
        public const string DECAL_1_ID = "  Chest";
        public const string DECAL_2_ID = "  Right Shoulder";
        public const string DECAL_3_ID = "  Left Shoulder";
        public const string DECAL_4_ID = "  Back";
        /// <summary>
        /// Ten numbered buffer-bar ids, from 1 to 10, with no labels.
        /// </summary>
        public const string BUFFER1_ID = "Buffer Bar 1";
        public const string BUFFER2_ID = "Buffer Bar 2";
        public const string BUFFER3_ID = "Buffer Bar 3";
        public const string BUFFER4_ID = "Buffer Bar 4";
        public const string BUFFER5_ID = "Buffer Bar 5";
        public const string BUFFER6_ID = "Buffer Bar 6";
        public const string BUFFER7_ID = "Buffer Bar 7";
        public const string BUFFER8_ID = "Buffer Bar 8";
        public const string BUFFER9_ID = "Buffer Bar 9";
        public const string BUFFER10_ID = "Buffer Bar 10";
    };

    /// <summary>
    /// As a struct it is copied on assignment and when passed by value, so changing a copy's fields
    /// does not affect the original.
    /// </summary>
    struct NamePacket
    {
        public string fieldId;
        public string nameEntry;

        /// <summary>
        /// Both fields are assigned as given, with no checks, so null or empty strings pass
        /// straight through.
        /// </summary>
        public NamePacket(string field_id, string name_entry)
        {
            fieldId = field_id;
            nameEntry = name_entry;
        }
    }
}
