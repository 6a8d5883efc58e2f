using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using GARRALIA.Util;

namespace GARRALIA.DataInterchangeUI.CsnPublishing
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    public delegate void GetServerInfoCompletedEventHandler(object sender, GetServerInfoCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    public delegate void GetUserTokenCompletedEventHandler(object sender, GetUserTokenCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    public delegate void PublishSolutionCompletedEventHandler(object sender, PublishSolutionCompletedEventArgs e);

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.0.30319.18408")]
    public delegate void TokenCanManageSolutionsCompletedEventHandler(object sender, TokenCanManageSolutionsCompletedEventArgs e);
}
