/*
 * An asset that holds the shaders and compute shaders the post effects draw with, set as
 * references in the editor. The multiScaleVO group is made of one shader and four compute shaders.
 * A field left unassigned is null.
 */
using UnityEngine;

namespace DORNEMEX
{
    /// <summary>
    /// The shaders and compute shaders the post effects are made from.
    /// </summary>
    public class PostFXResources : ScriptableObject
    {
        public Shader fogShader;
        public Shader multiScaleVOShader;
        public ComputeShader multiScaleVODownsample1;
        public ComputeShader multiScaleVODownsample2;
        public ComputeShader multiScaleVORender;
        public ComputeShader multiScaleVOUpsample;
        public Shader copyShader;
        public Shader temporalAntialiasingShader;
        public Shader depthOfFieldShader;
        public ComputeShader packMotionVectors;
        public Shader motionBlurShader;
        public ComputeShader lutBaker;
        public Shader bloomShader;
        public Shader dynamicMaskShader;
        public Shader finalPassShader;
    }
}
