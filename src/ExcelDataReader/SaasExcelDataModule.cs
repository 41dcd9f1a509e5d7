/*
 * ABP module that registers the code-page encoding provider, which ExcelDataReader needs for
 * legacy workbooks, and then registers this assembly's services by convention.
 */
using Abp.Modules;
using System.Reflection;
using System.Text;

namespace Saas.ExcelDataReader
{
    /// <summary>
    /// excel数据解析模块
    /// </summary>
    [DependsOn(typeof(SaasModule))]
    public class SaasExcelDataModule : AbpModule
    {
        /// <summary>
        /// The provider must be registered before any reader is created.
        /// </summary>
        public override void Initialize()
        {
            //需要先导入https://learn.microsoft.com/en-us/dotnet/api/system.text.codepagesencodingprovider?view=net-7.0
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            IocManager.RegisterAssemblyByConvention(Assembly.GetExecutingAssembly());
        }
    }
}
