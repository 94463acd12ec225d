/*
 * A character whose death hides its lead line and frees its dog before the base death handling
 * runs.
 */
using UnityEngine;

public class DogWalker : Character {

    public Dog dog;

    public override void Die (DeathState deathType)
    {
        LineRenderer lead = GetComponent<LineRenderer>();
        if(lead != null)
        {
            lead.renderer.enabled = false;
        }
        dog.Unleash();
        base.Die(deathType);
    }
}
