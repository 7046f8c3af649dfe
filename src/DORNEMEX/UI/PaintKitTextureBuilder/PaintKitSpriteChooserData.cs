using UnityEngine;

namespace DORNEMEX.UI.PaintKitTextureBuilder
{
    /// <summary>
    /// One sprite a paint kit picker offers (a decal or a pinstripe): where the sprite is found,
    /// the sprite and its name. An empty entry ("no decal") has no sprite finder.
    /// </summary>
    public class PaintKitSpriteChooserData
    {
        public PaintKitCarTextureBuilder.SpriteFinderData sfd;
        public Sprite sprite;
        public string name = string.Empty;

        public PaintKitSpriteChooserData()
        {
        }

        public PaintKitSpriteChooserData(PaintKitCarTextureBuilder.SpriteFinderData sfd, Sprite sprite, string name)
        {
            this.sfd = sfd;
            this.sprite = sprite;
            this.name = name;
        }

        /// <summary>
        /// "None" for no decal, else the decal's name and where it is found.
        /// </summary>
        public override string ToString()
        {
            if (sfd == null || sfd.IsEmpty())
            {
                return "None";
            }
            return name + " (" + sfd.asset_bundle_idx + "/" + sfd.set + "/" + sfd.idx_in_set + ")";
        }
    }
}
