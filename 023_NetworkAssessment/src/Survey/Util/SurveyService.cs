/*
 * Implements ISurveyService by passing survey loading from a stream to SurveyHelper.
 */
using NetworkAssessment.Survey.Model;

namespace NetworkAssessment.Survey.Util
{
  public class SurveyService : ISurveyService
  {
    public Model.Survey LoadSiteSurvey(System.IO.Stream stream)
    {
      return SurveyHelper.LoadSiteSurvey(stream);
    }
  }
}
