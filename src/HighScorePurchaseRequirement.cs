/// <summary>
/// Purchase step that passes only when GUIManager's level best is at least the required high score.
/// Otherwise it records STATUS_INSUFFICIENT_HIGHSCORE; either way it reports through OnComplete.
/// Example: requiring 25 with a level best of 30 passes.
/// </summary>
internal class HighScorePurchaseRequirement : ChainedPurchaseRequirement
{
    private int highScore;
    private GUIManager guiManager;

    public HighScorePurchaseRequirement (TransactionManager txM, int highScore, GUIManager guiManager, IPurchaseRequirement next) 
        : base (next, txM) {
        this.highScore = highScore;
        this.guiManager = guiManager;
    }

    public override void ExecutePurchaseComponent()
    {
        var isRequirementMet = highScore <= guiManager.LevelHighScore;

        if (!isRequirementMet) {
            statusCode = TransactionManager.STATUS_INSUFFICIENT_HIGHSCORE;
        }

        this.OnComplete(isRequirementMet);
    }
}
