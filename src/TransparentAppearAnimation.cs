/*
 * Fades a block's meshes in from zero alpha. The constructor collects child mesh renderers,
 * inactive ones included, whose material has a _Color property. Setup records each renderer's
 * colour and clears its alpha. Playback tweens every renderer back to its recorded colour after
 * the start delay, then signals completion.
 */
using System.Collections.Generic;
using DG.Tweening;
using Mechanic.Geometry;
using UnityEngine;

public class TransparentAppearAnimation : AppearAnimation
{
    private Sequence appearingAnimation;
    private List<Color> originalColors;
    private List<MeshRenderer> renderers = new List<MeshRenderer>();

    public TransparentAppearAnimation(Block block) : base(block)
    {
        Debug.LogError("Currently Transparent Animation doesn't work because of Fog Shader. Need Shader changes");
        MeshRenderer[] meshRenderers = block.GetComponentsInChildren<MeshRenderer>(true);
        foreach (MeshRenderer meshRenderer in meshRenderers)
        {
            // Renderer.material gives each renderer its own material instance, so changing the
            // colour here leaves shared materials untouched.
            if (meshRenderer.material.HasProperty("_Color"))
            {
                renderers.Add(meshRenderer);
            }
        }
    }

    protected override void InitializeAnimation()
    {
        // Colours are added in renderer order, so index i matches renderers[i]; setup must run
        // before playback.
        originalColors = new List<Color>();
        foreach (MeshRenderer renderer in renderers)
        {
            originalColors.Add(renderer.material.color);
            renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, 0);
        }
    }

    public override bool IsPlaying()
    {
        if (appearingAnimation == null) return false;
        return appearingAnimation.IsPlaying();
    }

    protected override void PlayAppearAnimation(float startDelay, float duration)
    {
        appearingAnimation = DOTween.Sequence();
        appearingAnimation.AppendInterval(startDelay);
        for (int i = 0; i < renderers.Count; i++)
        {
            // Insert puts all colour tweens in parallel after the start delay, and the callback runs after them.
            appearingAnimation.Insert(startDelay, renderers[i].material.DOColor(originalColors[i], duration).SetEase(Conf.BlockAppearingEase));
        }
        appearingAnimation.AppendCallback(()=> finishedAppearing());
    }
}
