/// <summary>
/// Shows the privacy policy through PrivacyPolicyUtils and resolves in its callback; GameLoader
/// starts every other step after this one.
/// </summary>
public class ShowPrivacyPolicyOperation : GameLoadOperation
{
    public override void Do()
    {
        PrivacyPolicyUtils.TryShowPrivacyPolicy(() => Resolve(), true);
    }
}
