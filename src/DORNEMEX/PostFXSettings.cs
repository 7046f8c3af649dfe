using System;

namespace DORNEMEX
{
    /// <summary>
    /// The settings of every post effect of one camera. Clone copies each effect's settings, so a
    /// clone can be changed without touching the original.
    /// </summary>
    [Serializable]
    public class PostFXSettings
    {
        public SSAOSettings ssao = new SSAOSettings();
        public FogSettings fog;
        public AntialiasingSettings antialiasing = new AntialiasingSettings();
        public DepthOfFieldSettings depthOfField = new DepthOfFieldSettings();
        public MotionBlurSettings motionBlur = new MotionBlurSettings();
        public BloomSettings bloom = new BloomSettings();
        public ColorGradingSettings colorGrading = new ColorGradingSettings();
        public LutifySettings lutify = new LutifySettings();

        public PostFXSettings Clone()
        {
            PostFXSettings s = new PostFXSettings();
            s.ssao = ssao.Clone();
            s.fog = fog;
            s.antialiasing = antialiasing.Clone();
            s.depthOfField = depthOfField.Clone();
            s.motionBlur = motionBlur.Clone();
            s.bloom = bloom.Clone();
            s.colorGrading = colorGrading.Clone();
            s.lutify = lutify.Clone();
            return s;
        }
    }
}
