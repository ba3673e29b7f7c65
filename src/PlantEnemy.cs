/*
 * Stationary enemy that bites upward when the player is above it and flinches when touched. Each
 * fixed step casts up to two upward rays, 4.5 units long, from 0.25 left and right of centre
 * against the player layer; a hit tries Attack, otherwise Idle. A collision while idle chooses
 * Scream or Laugh depending on which side the other collider is on. Shots and KillMe do nothing,
 * so it never dies.
 */
using UnityEngine;

public class PlantEnemy : Enemy
{


    public override void Awake()
    {
        base.Awake();
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    #region Method Set

    public override void ResetToInitialValues()
    {
        base.ResetToInitialValues();
    }

    /// <summary>
    /// Attack needs a steerable player. Attack, Laugh and Scream lock for their clip length, so
    /// Idle requests fail until the lock ends. Laugh and Scream also play a "bong" sound.
    /// </summary>
    protected bool TryToSetState(EnemyState newState)
    {
        if (status == newState)
        {
            return false;
        }

        switch (newState)
        {
            case EnemyState.Attack:
                if (GameManager.player.canBeSteered && setStatus(newState, true))
                {
                    enemyAnimator.playAnimForState(newState);

                    return true;
                }
                break;
            case EnemyState.Laugh:
            case EnemyState.Scream:
                if (setStatus(newState, true))
                {
                    enemyAnimator.playAnimForState(newState);
                    GameManager.Play3DSound("bong", myTransform);

                    return true;
                }
                break;
            case EnemyState.Idle:
                if (setStatus(newState))
                {
                    enemyAnimator.playAnimForState(newState);

                    return true;
                }
                break;
        }

        return false;
    }

    #endregion

    private void UpdateStatus()
    {
        Vector3 pos = myTransform.position;
        pos.x -= 0.25f;
        // The RaycastHit2D result converts to true only when a collider was hit.
        bool hit = Physics2D.Raycast(pos, Vector2.up, 4.5f, GameManager.PlayerLayerMask);
        if (!hit)
        {
            //make sure we don't miss
            pos.x += 0.5f;
            hit = Physics2D.Raycast(pos, Vector2.up, 4.5f, GameManager.PlayerLayerMask);
        }

        // If Attack is refused because it is already running or locked, Idle is tried; it is also
        // refused while the lock is active, so the current state holds.
        if (hit && TryToSetState(EnemyState.Attack))
        {
            return;
        }

        TryToSetState(EnemyState.Idle);
    }

    public override void DoFixedUpdate()
    {
        if (GameManager.isPaused)
        {
            return;
        }

        UpdateStatus();
    }

    public override void StartHitByShotBehaviour()
    {
        return;
    }

    public override void KillMe()
    {
        return;
    }

    public override void OnDrawGizmosSelected()
    {
        base.OnDrawGizmosSelected();

        Gizmos.color = new Color(1f, 1f, 1f, 1f);

        if (Application.isPlaying)
        {
            Gizmos.DrawRay(transform.position, Vector2.up * 10f);
        }
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (status == EnemyState.Idle)
        {
            // A collider at or left of the plant's x triggers Scream, which uses the left-hit
            // clip; a collider to the right triggers Laugh.
            if (coll.collider.transform.position.x <= myTransform.position.x)
            {
                TryToSetState(EnemyState.Scream);
            }
            else
            {
                TryToSetState(EnemyState.Laugh);
            }
        }
    }
}
