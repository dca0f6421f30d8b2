/*
 * Helpers that act on a game object and its whole child hierarchy. The bounds helper swaps in a
 * given local scale, then starts from the root RectTransform's rectangle and widens it over every
 * active descendant marked for camera fitting. It puts the previous scale back before returning.
 * The other helpers walk child components to recolor sprites or to halt particles and animators.
 */
using UnityEngine;

public static class GameObjectExtensionMethods
{
    /// <summary>
    /// Positions are read after objectScale is applied, and rect offsets are multiplied by
    /// refScale, so the result describes the object as if it had objectScale. g must carry a
    /// RectTransform, or reading its position throws.
    /// </summary>
    public static RectWorldBounds GetBoundingRect(this GameObject g, Vector3 objectScale, Vector3 refScale)
    {
        Vector3 prevScale = g.transform.localScale;
        // The scale is set before any position is read, so descendant world positions already
        // reflect the requested scale; the previous scale is put back at the end.
        g.transform.localScale = objectScale;
        RectWorldBounds output = new RectWorldBounds();

        RectTransform parentTransform = g.GetComponent<RectTransform>();

        output.position = parentTransform.position;

        // Example: position.x 10, rect.xMin -50 and refScale.x 0.5 give xMin = 10 + (-25) = -15.
        output.xMin = parentTransform.position.x + parentTransform.rect.xMin * refScale.x;
        output.xMax = parentTransform.position.x + parentTransform.rect.xMax * refScale.x;
        output.yMin = parentTransform.position.y + parentTransform.rect.yMin * refScale.y;
        output.yMax = parentTransform.position.y + parentTransform.rect.yMax * refScale.y;

        float tmp = 0f;
        // GetComponentsInChildren also returns g's own RectTransform, so the root is measured
        // again if it carries the fit component.
        RectTransform[] transforms = g.GetComponentsInChildren<RectTransform>();
        for (int i = 0; i < transforms.Length; ++i)
        {
            UIFitCameraToHoverElement targetUIElement = transforms[i].GetComponent<UIFitCameraToHoverElement>();
            // Only descendants with UIFitCameraToHoverElement and ignoreCameraFit off can widen
            // the rectangle.
            if (targetUIElement == null || targetUIElement.ignoreCameraFit)
            {
                continue;
            }

            if (!targetUIElement.gameObject.activeInHierarchy)
            {
                continue;
            }

            tmp = transforms[i].position.x + transforms[i].rect.xMin * refScale.x;
            // Each edge only ever moves outward, so the result is the union of the root rect and
            // every qualifying child rect.
            if (output.xMin > tmp)
            {
                output.xMin = tmp;
            }
            tmp = transforms[i].position.x + transforms[i].rect.xMax * refScale.x;
            if (output.xMax < tmp)
            {
                output.xMax = tmp;
            }

            tmp = transforms[i].position.y + transforms[i].rect.yMin * refScale.y;
            if (output.yMin > tmp)
            {
                output.yMin = tmp;
            }

            tmp = transforms[i].position.y + transforms[i].rect.yMax * refScale.y;
            if (output.yMax < tmp)
            {
                output.yMax = tmp;
            }
        }

        // The center is rebuilt from the merged edges, and z keeps the root's world z. Example:
        // xMin -15 and xMax 25 give x = 5.
        output.position = new Vector3((output.xMin + output.xMax) / 2, (output.yMin + output.yMax) / 2, output.position.z);

        g.transform.localScale = prevScale;
        return output;
    }

    //Задає усім дітям, у яких є SpriteRenderer колір, встановлений у параметрах
    public static void Colorize(this GameObject g, Color color)
    {
        // The list includes g's own SpriteRenderer; inactive children are not returned by this
        // call, so they keep their color.
        SpriteRenderer[] renderers = g.GetComponentsInChildren<SpriteRenderer>();
        if (renderers != null && renderers.Length > 0)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                renderers[i].color = color;
            }
        }
    }

    //Вимикає анімації та частинки у об'єкта
    public static void DisableVisualEnlargements(this GameObject g)
    {
        // Stop halts emission on each system found; particles already emitted are left to finish.
        ParticleSystem[] particles = g.GetComponentsInChildren<ParticleSystem>();
        if (particles != null && particles.Length > 0)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i].Stop();
            }
        }
        // Disabling each Animator stops it updating; nothing in this method turns them back on.
        Animator[] animators = g.GetComponentsInChildren<Animator>();
        if (animators != null && animators.Length > 0)
        {
            for (int i = 0; i < animators.Length; i++)
            {
                animators[i].enabled = false;
            }
        }
    }
}
