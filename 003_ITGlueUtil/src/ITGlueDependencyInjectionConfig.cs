/*
 * Maps IITGlueService to ITGlueService in an Autofac container builder.
 */
using Autofac;
using ITGlueUtil.Services;
using ITGlueUtil.Services.Interfaces;

namespace ITGlueUtil
{
    public static class ITGlueDependencyInjectionConfig
    {
        public static void RegisterTypes(ContainerBuilder builder)
        {
            // InstancePerDependency creates a new ITGlueService for every resolve, so none is
            // shared.
            builder.RegisterType<ITGlueService>().As<IITGlueService>().InstancePerDependency();
        }
    }
}
