/*
 * Activates the c-th listed particle effect and tints the image with the RGB of color, keeping the
 * image's own alpha.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AllDeleteEffect : MonoBehaviour
{
    [SerializeField] private ParticleSystem ps;
    [SerializeField] private Image image;
    [SerializeField] List<ParticleSystem> psList;

    public void Initialize(Color color, int c)
    {
        // c is 1-based; a c of 0, or one past the end of the list, throws.
        psList[c - 1].gameObject.SetActive(true);
        image.color = new Color(color.r, color.g, color.b, image.color.a);
    }
}
