/*
 * Adds a grayscale post-processing effect that runs after the stack. Grayscale holds the blend
 * setting, from 0 to 1. GrayscaleRenderer finds a hidden shader by name, passes the blend as
 * _Blend and draws the source into the destination in one full-screen pass.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

[Serializable]
[PostProcess(typeof(GrayscaleRenderer), PostProcessEvent.AfterStack, "Custom/Grayscale", true)]
public sealed class Grayscale : PostProcessEffectSettings
{
    [Range(0f, 1f), Tooltip("Grayscale effect intensity.")]
    public FloatParameter blend = new FloatParameter { value = 0.5f };
}

public sealed class GrayscaleRenderer : PostProcessEffectRenderer<Grayscale>
{
    public override void Render(PostProcessRenderContext context)
    {
        var sheet = context.propertySheets.Get(Shader.Find("Hidden/Custom/Grayscale"));
        sheet.properties.SetFloat("_Blend", settings.blend);
        context.command.BlitFullscreenTriangle(context.source, context.destination, sheet, 0);

        Debug.Log("arse: " + settings.blend.value.ToString() + " - value: " + settings.blend.value.ToString() + " context: " + context.height.ToString() + " - " + context + " s: " + settings + " - ");         
    }
}
