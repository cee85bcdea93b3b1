using UnityEngine;

/// <summary>
/// One episode's panel in the gallery; the gallery shows it while episodio is the current one.
/// </summary>
public class galeriaEpisodio : MonoBehaviour
{
    public int episodio;
}
