/// <summary>
/// The UI sounds that AudioManager.PlayDefaultUISound plays; Custom is set on emitters with their own clip.
/// </summary>
public enum AudioClipType
{
    Custom,
    DefaultButton,
    DefaultClick,
    DefaultCloseButton,
    DefaultWindowClose,
    DefaultWindowOpen,
    AppearObject,
    AppearRoads,
    ApprearPlants,
    LoadingWindowClose,
    LoadingWindowOpen,
    GirlLose,
    GirlWin,
    GirlMinusLife,
    GirlHey
}
