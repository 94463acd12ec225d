/*
 * Runs a Tesla coil's sparking. Create sets range, periods and arc count on a coil from
 * PrefabFactory, before Start launches that many independent ArcLoop coroutines. Each loop picks a
 * whole-number target within range on x and z, waits, and shows a glow there. It then plays the
 * spark systems near the end of the glow, draws lightning and a ground shock, and starts a fresh
 * loop. While paused, the effects are skipped but the loops keep cycling.
 */
using UnityEngine;
using System.Collections;

public class TeslaCoil : MonoBehaviour {
  private const float glowTime = 1f;
  private const float sparkEffectTime = .10f;
  private const float shockTime = .4f;
  private const float arcTime = .2f;
  
  public Transform emitter;
  public Color startColor;
  public Color endColor;
  public ParticleSystem[] sparks;
  
  private float range;
  private float minPeriod;
  private float maxPeriod;
  private int concurrentArcs;
  private bool keepArcing = true;
  
  public static TeslaCoil Create(float range, float minPeriod, float maxPeriod, int concurrentArcs) {
    GameObject coilGO = PrefabFactory.Instance.CreateTeslaCoil();
    TeslaCoil instance = coilGO.GetComponent<TeslaCoil>();
    instance.range = range;
    instance.minPeriod = minPeriod;
    instance.maxPeriod = maxPeriod;
    instance.concurrentArcs = concurrentArcs;
    
    return instance;
  }
  
  // Use this for initialization
  void Start () {
    StartArcing();
  }
  
  private void StartArcing()
  {
    for (int i = 0; i < concurrentArcs; ++i) {
      StartCoroutine(ArcLoop(true));
    }
  }
  
  private IEnumerator ArcLoop(bool first)
  {
    if (this != null) {
      Vector3 target = new Vector3(
        Mathf.Round(emitter.position.x + Random.Range(-range, range)),
        transform.position.y,
        Mathf.Round(emitter.position.z + Random.Range(-range, range)));
      // Targets within one unit of the coil are skipped, and the loop restarts on the next frame.
      if ((target - transform.position).magnitude > 1) {
        // The first delay may start at 0, so arcs don't all wait the minimum period at once; later
        // delays take minPeriod to maxPeriod seconds.
        float delay = Random.Range(first ? 0 : minPeriod, maxPeriod);
        yield return new WaitForSeconds(delay);
        if (GameData.gameState != GameState.PAUSED) {
          GlowEffect.Create(target, glowTime);
          float sparkTime = sparks.Length == 0 ? 0 : sparkEffectTime / sparks.Length;
          if (sparks.Length == 0) {
            yield return new WaitForSeconds(glowTime);
          }
          // Sparks share the last 0.1 s of the 1 s glow: with 3 systems the first plays at 0.9 s
          // and the others about 0.033 s apart, then the arc fires.
          for (int i = 0; i < sparks.Length; ++i) {
            if (i == 0) {
              yield return new WaitForSeconds(glowTime - sparkEffectTime);
            } else {
              yield return new WaitForSeconds(sparkTime);
            }
            sparks[i].Play();
          }
          if (GameData.gameState != GameState.PAUSED) {
            LightningEffect.Create(emitter.position, target, arcTime, startColor, endColor);
            GroundShockEffect.Create(target, shockTime);
          }
        }
      } else {
        yield return null;
      }
      // Each cycle ends by starting a new coroutine, so each arc keeps one loop running.
      StartCoroutine(ArcLoop(false));
    }
  }
  
}
