namespace NetworkAssessment.Survey.Util
{
    public interface ISurveyService
    {
        Model.Survey LoadSiteSurvey(System.IO.Stream stream);
    }
}
