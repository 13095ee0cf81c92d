/*
 * Scores an aftermath explosion at 50 points per target and labels its combo popup.
 */
using UnityEngine;

public class BaseExplosionCollider : ExplosionCollider
{

    public override void TypeScore()
    {
        if (targetsHit == 1)
        {
            comboPop.text = "Aftermath";
        }
        else
        {
            // Two to four hits scale the popup by half the count, 3 giving 1.5; five or more give
            // 2.5.
            if (targetsHit < 5)
            {
                comboPop.transform.localScale = comboPop.transform.localScale * (targetsHit * 0.5F);
            }
            else
            {
                comboPop.transform.localScale = comboPop.transform.localScale * 2.5F;
            }

            comboPop.text = "Aftermath x" + targetsHit;
        }

        levelManager.score += 50 * targetsHit;
    }
}
