/// <summary>
/// Handler that receives a popup action.
/// </summary>
public interface IPopupActionHanlder
{
    void OnPopupAction();
}
