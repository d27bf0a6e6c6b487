namespace Assets.Scripts.Cutscene
{
    /// <summary>
    /// A condition node: Update evaluates it, GetState reads the result.
    /// </summary>
    public abstract class ConditionNode : Node
    {
        protected bool _state;

        public abstract void Update();

        public bool GetState()
        {
            return _state;
        }
    }
}
