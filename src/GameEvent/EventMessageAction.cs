namespace GameEvent
{
    /// <summary>
    /// Entity actions the pets check for. They are compared with the int eventMessageAction, so
    /// they are int constants with the values of EnitityMessageAction that the pets receive.
    /// </summary>
    public static class EventMessageAction
    {
        // EnitityMessageSkillStart, on the Spine event "skillstart".
        public const int eEventMessageAction_PetBeginAttack = 10;
        // EnitityMessageSkillAttack, on "skillattack".
        public const int eEventMessageAction_PetSkillAttack = 11;
        // EnitityMessageSkillEnd, on "skillend".
        public const int eEventMessageAction_PetSkillEnd = 12;
        // EnitityMessageEnemyGoInEnd, sent to the pets after the player's go-in.
        public const int eEventMessageAction_Attacked = 14;
    }
}
