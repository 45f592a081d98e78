using System.Linq;
using Autofac;
using Autofac.Core;
using Xunit;

namespace NetworkAssessment.Tests
{
    // J023.35: a web host registers 023's services and resolves them per request; every registered service builds.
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
                    request.Resolve(s.ServiceType);
            }
        }
    }
}
