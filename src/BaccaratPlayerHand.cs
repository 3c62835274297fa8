/*
 * Overrides Update with an empty body, so the base per-frame hand logic is skipped.
 */
using UnityEngine;
using JOB;

public class BaccaratPlayerHand : GamePlayerHand
{
    void Start()
	{
    }

    protected override void Update()
    {
    }
}
