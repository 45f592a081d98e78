namespace NetworkAssessment.Survey.Builders.CM2
{
    /// <summary>Carries the domain sections of a previous user access review worksheet over to the current one.</summary>
    public interface IUserAccessReviewHelper
    {
        void AlignPreviousDomainSections(Model.Survey currentSurvey, Model.Survey previousSurvey);
    }
}
