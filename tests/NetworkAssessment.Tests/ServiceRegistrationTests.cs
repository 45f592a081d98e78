using System.IO;
using System.Linq;
using Autofac;
using Autofac.Core;
using NetworkAssessment.Survey.Util;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.35: a web host registers 023's services and resolves them per request; every registered service builds,
    // and the worksheet service reads a site worksheet the way the host hands it an upload.
    public class ServiceRegistrationTests
    {
        [Fact]
        public void RegisteredServicesResolveInARequest()
        {
            var builder = new ContainerBuilder();
            NetworkAssessmentDependencyInjectionConfig.RegisterTypes(builder);
            using (IContainer container = builder.Build())
            using (ILifetimeScope request = container.BeginLifetimeScope("AutofacWebRequest"))
            {
                var services = container.ComponentRegistry.Registrations.SelectMany(r => r.Services).OfType<TypedService>()
                    .Where(s => s.ServiceType.Assembly == typeof(Issue).Assembly).ToList();
                Assert.True(services.Count >= 20);
                foreach (TypedService s in services)
                    Assert.NotNull(request.Resolve(s.ServiceType));

                var survey = new NetworkAssessment.Survey.Model.Survey { Name = "Site Interview" };
                string file = Path.GetTempFileName();
                SurveyHelper.SaveSurvey(file, survey);
                Assert.Equal("Site Interview", request.Resolve<ISurveyService>().LoadSiteSurvey(File.OpenRead(file)).Name);
                File.Delete(file);
            }
        }
    }
}
