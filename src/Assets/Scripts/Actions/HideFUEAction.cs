/*
 * Unloads the first-time-experience overlay as one scripted step. Start and ForceFinish both find
 * the dialog registered as "GameFUEDialog" and unload it, and Start then finishes at once.
 */
namespace Assets.Scripts.Actions
{
    public class HideFUEAction : ScActionBase
    {
        public string stageName;
        private UIGameFUEWindow _fueWindow;

        public override void Start()
        {
            base.Start();
            HideFUE();
            Finish();
        }

        public override void ForceFinish()
        {
            base.ForceFinish();
            HideFUE();
        }

        public void HideFUE()
        {
            BaseDialog dialog = ManagerLocator.Get<IDialogManager>().GetDialogByName<BaseDialog>("GameFUEDialog");
            // The cast turns a missing dialog, or one of another type, into null, so that case is
            // skipped without error.
            GameFUEDialog gameFUEDialog = dialog as GameFUEDialog;
            if (gameFUEDialog != null)
            {
                gameFUEDialog.UnloadFUE(stageName);
            }
        }
    }
}
