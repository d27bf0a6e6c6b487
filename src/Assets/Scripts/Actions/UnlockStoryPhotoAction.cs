/*
 * Unlocks a journal story photo as a cutscene action step, completing at once on start. A forced
 * finish applies the same unlock, so skipping the step does not lose the photo.
 */
namespace Assets.Scripts.Actions
{
    public class UnlockStoryPhotoAction : ScActionBase
    {
        public string photoId;

        public override void Start()
        {
            base.Start();
            UnlockStoyPhoto();
            Finish();
        }

        public override void Finish()
        {
            base.Finish();
        }

        public override void ForceFinish()
        {
            // The photo is unlocked before the base forced finish runs, so it is in place by the
            // time the action counts as done.
            UnlockStoyPhoto();
            base.ForceFinish();
        }

        private void UnlockStoyPhoto()
        {
            GameController.Instance.Journal.UnlockStoryPhoto(photoId);
        }
    }
}
