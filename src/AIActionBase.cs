/*
 * Base for an AI action: it holds the acting character, a move target and an attack target, and
 * its virtual Update, Run and Stop do nothing (Run returns false) until overridden.
 */
using UnityEngine;

public class AIActionBase
{
    protected PlayCharacter character;
    protected GameObject moveTarget;
    protected PlayCharacter attackTarget;

    public AIActionBase()
    {

    }

    public AIActionBase(PlayCharacter character)
    {
        this.character = character;
    }

    public void SetCharacter(PlayCharacter character)
    {
        this.character = character;
    }

    /// <summary>
    /// Both targets are overwritten on every call, so passing null for either clears any earlier
    /// target.
    /// </summary>
    public void SetTarget(GameObject moveTarget, PlayCharacter attackTarget)
    {
        this.moveTarget = moveTarget;
        if (attackTarget != null)
        {
            this.attackTarget = attackTarget;
        }
        else
        {
            this.attackTarget = null;
        }
    }

    private void Start()
    {
    }

    public virtual void Update()
    {
    }

    public virtual bool Run()
    {
        return false;
    }

    public virtual void Stop()
    {
    }

}
