using MidaLia.UniversalDataForms;
using Xunit;

namespace GARRALIA.Tests.FieldForms
{
    // 006 is WPF and does not run under Mono; SystemInfo is its one part without WPF.
    public class UniversalDataFormsTests
    {
        [Fact]
        public void DellComputerIsFalseWhenTheWmiQueryFails()
        {
            // Mono has no WMI (Win32_ComputerSystem): the error is swallowed and the answer is false.
            Assert.False(new SystemInfo().DellComputer);
        }
    }
}
