// Stand-in for the AxImp wrapper of the FenraVio CustomInputFormCtrl ActiveX control
// (CLSID 64224B8D-874E-4CA2-AA23-5838C2E74168), whose native server is not installed here. Mono has no
// ActiveX hosting: its AxHost throws on ContainingControl and Visible and fails to create its window
// once shown, so this is a plain control with the AxHost members 025's dialog frames call. No OCX
// is ever created: GetOcx() returns null, the "not created" case the callers already check for.
namespace AxFenraVio
{
    using System.ComponentModel;
    using System.Windows.Forms;

    [DesignTimeVisible(true)]
    public class AxCustomInputFormCtrl : Control, ISupportInitialize
    {
        public ContainerControl ContainingControl { get; set; }

        public object GetOcx()
        {
            return null;
        }

        public void BeginInit() { }

        public void EndInit() { }
    }
}
