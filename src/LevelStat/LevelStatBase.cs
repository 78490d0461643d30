/*
 * Base for level states: Enter, Execute, Exit and Action default to no-ops, and GetStateType
 * defaults to LEVEL_NULL.
 */
using System;

namespace LevelStat
{
    public class LevelStatBase
    {

        public LevelStatBase() { }

        public virtual void Enter() { }

        public virtual void Execute(float t) { }

        public virtual void Exit() { }

        public virtual void Action() { }

        public virtual LevelStateType GetStateType() { return LevelStateType.LEVEL_NULL; }

    }
}
