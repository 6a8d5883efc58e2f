/*
 * Binds the form fields for publishing a solution, with the name checked by validation attributes.
 */
namespace GARRALIA.FieldServer.Web.Areas.Administration.Models
{
    using System.ComponentModel.DataAnnotations;

  public class PublishSolutionModel
  {
    /// <summary>
    /// The pattern must match the whole value and needs at least two characters, so "A" fails while
    /// "A1" and "Ab_2" pass.
    /// </summary>
    [RegularExpression(@"[A-Za-z][A-Za-z0-9_]+", ErrorMessage = "Solution name must consist of a letter followed by letters or numbers or an underscore")]
    [Required(ErrorMessage = "Solution name is required")]
    [Display(Name = "Solution Name")]
    public string SolutionName { get; set; }


    [Display(Name = "Solution File")]
    public string SolutionFile { get; set; }
    public string ValidationErrors { get; set; }
  }
}
