/// <summary>
/// Eight styles for flying-element animation; Standart, listed first, is zero.
/// </summary>
public enum FlyingElementAnimType
{
    Standart,  CenterX,  Spiral,  M3Arc,  M3UpThenTarget,  M3UpThenTargetX3,  M3ArcWithScale,  tPointsAdded
}
