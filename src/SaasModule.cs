using Abp.Modules;

namespace Saas
{
    /// <summary>
    /// Core module that the Saas modules depend on.
    /// </summary>
    public class SaasModule : AbpModule
    {
    }
}
