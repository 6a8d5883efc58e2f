using System.Linq.Expressions;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.Configuration;
using System.Web.Mvc;
using System.Web.Mvc.Html;
using System.Text;
using System.Web.Routing;
using System.Web;
using System.ServiceModel;
using System.Web.WebPages;
using GARRALIA.FieldServer;
using GARRALIA.FieldServer.Web;

namespace System.Web.Mvc
{
    /// <summary>
    /// Declared in System.Web.Mvc, so these extensions are in scope wherever that namespace is
    /// imported, with no extra using. The helpers return finished HTML strings, built either by
    /// formatting templates or through TagBuilder, which encodes attribute values.
    /// </summary>
    public static class HtmlHelpers
    {

        #region Table Buttons -------------------------------------------------------------------------------

        public static MvcHtmlString TableRowButtonGroup(this HtmlHelper helper, Guid objectId, string controller, string infoAction = "",
            string editAction = "", string deleteAction = "", string printAction = "", string area = "", string btnStyle = "")
        {
            // Converts the id to text and defers to the string overload, so all three overloads
            // render identical markup. A Guid id is passed in its default hyphenated 36-character
            // form.
            return TableRowButtonGroup(helper, objectId.ToString(), controller, infoAction, editAction, deleteAction, printAction, area, btnStyle);
        }

        public static MvcHtmlString TableRowButtonGroup(this HtmlHelper helper, int objectId, string controller, string infoAction = "",
            string editAction = "", string deleteAction = "", string printAction = "", string area = "", string btnStyle = "")
        {
            // Converts the id to text and defers to the string overload.
            return TableRowButtonGroup(helper, objectId.ToString(), controller, infoAction, editAction, deleteAction, printAction, area, btnStyle);
        }

        public static MvcHtmlString TableRowButtonGroup(this HtmlHelper helper, string objectId, string controller, string infoAction = "",
            string editAction = "", string deleteAction = "", string printAction = "", string area = "", string btnStyle = "")
        {
            // Built over the current request, so the links use the same route table and area
            // context as the page.
            UrlHelper urlHelper = new UrlHelper(helper.ViewContext.RequestContext);

            // Templates for buttons
            string infobuttonTemplate = "<a href='{0}' class='btn' style='{3}' rel='tooltip' title='{1}'><i class='{2}'></i></a>";
            string editbuttonTemplate = "<a href='{0}' class='btn' style='{3}' rel='tooltip' title='{1}'><i class='{2}'></i></a>";
            // Only the delete template adds the delete-confirm class; the other three templates
            // are identical.
            string deletebuttonTemplate = "<a href='{0}' class='btn delete-confirm' style='{3}' rel='tooltip' title='{1}'><i class='{2}'></i></a>";
            string printbuttonTemplate = "<a href='{0}' class='btn' style='{3}' rel='tooltip' title='{1}'><i class='{2}'></i></a>";

            // An action that is null or empty leaves its button out. Each URL carries Id and Area.
            // The default empty area points at routes outside any area, not at the current page's
            // area. If the matched route has no {id} segment, Id goes into the query string
            // instead.
            string infoButton = string.IsNullOrEmpty(infoAction) ? "" : string.Format(infobuttonTemplate, urlHelper.Action(infoAction, controller, new { Area = area, Id = objectId }), "Row Details", "icon-info-sign", btnStyle);
            string editButton = string.IsNullOrEmpty(editAction) ? "" : string.Format(editbuttonTemplate, urlHelper.Action(editAction, controller, new { Area = area, Id = objectId }), "Edit Row", "icon-edit", btnStyle);
            string deleteButton = string.IsNullOrEmpty(deleteAction) ? "" : string.Format(deletebuttonTemplate, urlHelper.Action(deleteAction, controller, new { Area = area, Id = objectId }), "Delete Row", "icon-trash", btnStyle);
            string printButton = string.IsNullOrEmpty(printAction) ? "" : string.Format(printbuttonTemplate, urlHelper.Action(printAction, controller, new { Area = area, Id = objectId }), "Print Row", "icon-print", btnStyle);

            if (string.IsNullOrEmpty(editButton + infoButton + deleteButton + printButton))
            {
                return MvcHtmlString.Create("");
            }

            // All together now
            string formatString = "<div class='btn-group enable-tooltips'>{0}{1}{2}{3}</div>";
            // The buttons always render in the order info, edit, print, delete, whatever order the
            // parameters come in.
            return MvcHtmlString.Create(string.Format(formatString, infoButton, editButton, printButton, deleteButton));
        }

        public static MvcHtmlString TableRowCustomButton(this HtmlHelper helper, Guid objectId, string controller, string action = "", string area = "", string buttonText = "", string buttonClass = "", string iconClass = "", string tooltip = "", bool showConfirm = false, string confirmMessage = "")
        {
            return TableRowCustomButton(helper, objectId.ToString(), controller, action, area, buttonText, buttonClass, iconClass, tooltip, showConfirm, confirmMessage);
        }

        public static MvcHtmlString TableRowCustomButton(this HtmlHelper helper, int objectId, string controller, string action = "", string area = "", string buttonText = "", string buttonClass = "", string iconClass = "", string tooltip = "", bool showConfirm = false, string confirmMessage = "")
        {
            return TableRowCustomButton(helper, objectId.ToString(), controller, action, area, buttonText, buttonClass, iconClass, tooltip, showConfirm, confirmMessage);
        }

        public static MvcHtmlString TableRowCustomButton(this HtmlHelper helper, string objectId, string controller, string action = "",
            string area = "", string buttonText = "", string buttonClass = "", string iconClass = "", string tooltip = "", bool showConfirm = false, string confirmMessage = "")
        {
            UrlHelper urlHelper = new UrlHelper(helper.ViewContext.RequestContext);
            // A non-breaking space separates the icon from the text. With no buttonText the anchor
            // holds only the icon.
            string textSuffix = string.IsNullOrEmpty(buttonText) ? "" : "&nbsp;" + buttonText;
            string buttonTemplate = "";
            string buttonTemplateNormal = "<a href='{0}' class='btn{1}' rel='tooltip' title='{2}' ><i class='{3}'></i>{4}</a>";
            string buttonTemplateConfirmation = "<a href='{0}' class='btn{1}' rel='tooltip' title='{2}' onclick='return confirm(\"{5}\");' ><i class='{3}'></i>{4}</a>";
            // The normal template has no {5}, so confirmMessage, always passed below, is ignored
            // by string.Format when showConfirm is false.
            if (showConfirm) { buttonTemplate = buttonTemplateConfirmation; } else { buttonTemplate = buttonTemplateNormal; }
            
            // Templates for buttons
            string customButton = string.IsNullOrEmpty(action) ? "" : string.Format(buttonTemplate, urlHelper.Action(action, controller, new { Area = area, Id = objectId }), buttonClass, HttpUtility.HtmlEncode(tooltip), iconClass, textSuffix, HttpUtility.HtmlEncode(HttpUtility.JavaScriptStringEncode(confirmMessage)));
            // customButton is empty only when action is null or empty. No action therefore means
            // no markup at all, not an empty button group.
            if (string.IsNullOrEmpty(customButton))
            {
                return MvcHtmlString.Create("");
            }

            // All together now
            string formatString = "<div class='btn-group enable-tooltips'>{0}</div>";
            return MvcHtmlString.Create(string.Format(formatString, customButton));
        }

        public static MvcHtmlString TableRowCustomPostProcessButton(this HtmlHelper helper, Guid objectId, string token, string controller, string action = "",
            string area = "", string buttonText = "", string buttonClass = "", string iconClass = "", string tooltip = "")
        {
            UrlHelper urlHelper = new UrlHelper(helper.ViewContext.RequestContext);
            string textSuffix = string.IsNullOrEmpty(buttonText) ? "" : "&nbsp;" + buttonText;

            // Templates for buttons
            string buttonTemplate = "<a href='{0}' class='btn{1}' rel='tooltip' title='{2}'><i class='{3}'></i>{4}</a>";

            // Token joins Id as a route value. When the matched route has no segment for it,
            // Url.Action appends it to the query string in URL-encoded form.
            string customButton = string.IsNullOrEmpty(action) ? "" : string.Format(buttonTemplate, urlHelper.Action(action, controller, new { Area = area, Id = objectId.ToString(), Token = token }), buttonClass, HttpUtility.HtmlEncode(tooltip), iconClass, textSuffix);
            if (string.IsNullOrEmpty(customButton))
            {
                return MvcHtmlString.Create("");
            }

            // All together now
            string formatString = "<div class='btn-group enable-tooltips'>{0}</div>";
            return MvcHtmlString.Create(string.Format(formatString, customButton));
        }

        public static MvcHtmlString TableRowDisabledButton(this HtmlHelper helper, string tooltip = "", string iconClass = "icon-remove")
        {
            return MvcHtmlString.Create("<div class='btn disabled enable-tooltips' rel='tooltip' title='" + HttpUtility.HtmlEncode(tooltip) + "'><i class='" + iconClass + "'></i></div>");
        }
        #endregion

        #region Buttons ------------------------------------------------------------------------------------
        public static MvcHtmlString ButtonNavigationLink(this HtmlHelper helper, string linkText, string action, string controller,
            string area = "", object routeValues = null, string iconClass = "", string buttonClass = "", string anchorTitle = "", bool openInNewWindow = false, bool btnHtmlOnly = false)
        {
            // Prepend a space to the button class
            string enteredButtonClass = !string.IsNullOrEmpty(buttonClass) ? string.Format(" {0}", buttonClass) : "";

            UrlHelper urlHelper = new UrlHelper(helper.ViewContext.RequestContext);

            RouteValueDictionary rv = null;
            if (routeValues != null)
            {
                rv = new RouteValueDictionary(routeValues);
                // RouteValueDictionary keys are case-insensitive. If routeValues already carries
                // an area, as "area" or "Area", this Add throws ArgumentException, so the area
                // must come through the area parameter only.
                rv.Add("Area", area);
            }
            else
            {
                // With no route values only Area is set. The default empty area targets routes
                // outside any area, not the area of the current page.
                rv = new RouteValueDictionary() { { "Area", area } };
            }

            string url = urlHelper.Action(action, controller, rv);

            // Create the icon tagbuilder and attach only if its not empty
            TagBuilder tagIcon = null;
            if (!string.IsNullOrEmpty(iconClass)) 
            {
                tagIcon = new TagBuilder("i");
                tagIcon.AddCssClass(iconClass);
            }

            //
            // Build the button tagbuilder
            //
            TagBuilder tag = new TagBuilder("a");   // Construct an <a> tag
            // The icon and a trailing space are set first and the text is appended by +=, so these
            // two lines decide that the icon sits left of the text. The text itself is
            // HTML-encoded.
            if (tagIcon != null) { tag.InnerHtml = tagIcon.ToString(TagRenderMode.Normal) + " "; }  // Attach the icon if there is one
            tag.InnerHtml += HttpUtility.HtmlEncode(linkText);              // Dont forget the link text
            tag.MergeAttribute("href", url);                                // Button URL
            tag.AddCssClass(string.Format("btn{0}", enteredButtonClass));   // Button style
            tag.Attributes.Add("rel", "tooltip");                           // Button tooltip
            tag.Attributes.Add("title", anchorTitle);                       //            "
            if (openInNewWindow)
            {
                tag.Attributes.Add("target", "_blank");
            }

            //
            // Wrap the button to enable tooltips
            //
            TagBuilder tag2 = new TagBuilder("span");
            tag2.AddCssClass("enable-tooltips");
            // The wrapper is built either way. With btnHtmlOnly the bare anchor is returned and
            // the span carrying enable-tooltips is dropped.
            tag2.InnerHtml = tag.ToString(TagRenderMode.Normal);            
            
            // Render options
            if (btnHtmlOnly) { return MvcHtmlString.Create(tag.ToString(TagRenderMode.Normal)); }
            else { return MvcHtmlString.Create(tag2.ToString(TagRenderMode.Normal)); }
            
        }

        /// <summary>
        /// The href button with exactly these four arguments (the browse grid's buttons).
        /// </summary>
        public static MvcHtmlString ButtonNavigationLink(this HtmlHelper helper, string linkText, string href, string iconClass, string buttonClass)
        {
            return ButtonNavigationLink(helper, linkText, href, iconClass, buttonClass, "", false);
        }

        /// <summary>
        /// The href button; without showText the link text is shown only as its tooltip.
        /// </summary>
        public static MvcHtmlString ButtonNavigationLink(this HtmlHelper helper, string linkText, string href, string iconClass, string buttonClass, bool showText)
        {
            return showText ? ButtonNavigationLink(helper, linkText, href, iconClass, buttonClass)
                : ButtonNavigationLink(helper, "", href, iconClass, buttonClass, linkText, false);
        }

        /// <summary>
        /// Joins two pieces of markup; with encode the second is HTML-encoded first.
        /// </summary>
        public static MvcHtmlString Concat(this MvcHtmlString first, bool encode, MvcHtmlString second)
        {
            var text = second == null ? "" : second.ToHtmlString();
            return MvcHtmlString.Create((first == null ? "" : first.ToHtmlString()) + (encode ? HttpUtility.HtmlEncode(text) : text));
        }

        /// <summary>
        /// Takes a ready-made href instead of routing, and offers no new-window option.
        /// </summary>
        public static MvcHtmlString ButtonNavigationLink(this HtmlHelper helper, string linkText, string href,
            string iconClass = "", string buttonClass = "", string anchorTitle = "", bool btnHtmlOnly = false)
        {
            // Prepend a space to the button class
            string enteredButtonClass = !string.IsNullOrEmpty(buttonClass) ? string.Format(" {0}", buttonClass) : "";

            // Create the icon tagbuilder and attach only if its not empty
            TagBuilder tagIcon = null;
            if (!string.IsNullOrEmpty(iconClass))
            {
                tagIcon = new TagBuilder("i");
                tagIcon.AddCssClass(iconClass);
            }

            //
            // Build the button tagbuilder
            //
            TagBuilder tag = new TagBuilder("a");   // Construct an <a> tag
            if (tagIcon != null) { tag.InnerHtml = tagIcon.ToString(TagRenderMode.Normal) + " "; }  // Attach the icon if there is one
            tag.InnerHtml += HttpUtility.HtmlEncode(linkText);              // Dont forget the link text
            // href is used exactly as given. No routing or application-path resolution happens, so
            // a "~/" path is not expanded.
            tag.Attributes.Add("href", href);                               // Button URL
            tag.AddCssClass(string.Format("btn{0}", enteredButtonClass));   // Button style
            tag.Attributes.Add("rel", "tooltip");                           // Button tooltip
            tag.Attributes.Add("title", anchorTitle);                       //            "

            //
            // Wrap the button to enable tooltips
            //
            TagBuilder tag2 = new TagBuilder("span");
            tag2.AddCssClass("enable-tooltips");
            tag2.InnerHtml = tag.ToString(TagRenderMode.Normal);

            // Render options
            if (btnHtmlOnly) { return MvcHtmlString.Create(tag.ToString(TagRenderMode.Normal)); }
            else { return MvcHtmlString.Create(tag2.ToString(TagRenderMode.Normal)); }

        }
        #endregion

        #region Nav Menu Links ------------------------------------------------------------------------------
        public static MvcHtmlString NavMenuLink(this HtmlHelper helper, string linkText, string action, string controller, string iconClass)
        {
            // Short form: root area, no route values, the title falls back to the link text, and
            // active marking is on.
            return NavMenuLink(helper, linkText, action, controller, "", null, null, true, iconClass);
        }

        public static MvcHtmlString NavMenuLink(this HtmlHelper helper, string linkText, string action, string controller, string area = "",
            object routeValues = null, string anchorTitle = null, bool useActiveClass = true, string iconClass = "")
        {
            UrlHelper urlHelper = new UrlHelper(helper.ViewContext.RequestContext);

            RouteValueDictionary rv = null;
            if (routeValues != null)
            {
                rv = new RouteValueDictionary(routeValues);
                // Same rule as in ButtonNavigationLink: routeValues must not carry an area key of
                // its own, or this Add throws ArgumentException.
                rv.Add("Area", area);
            }
            else
            {
                // An empty area sends the link to routes outside any area, whatever area the
                // current page is in.
                rv = new RouteValueDictionary() { { "Area", area } };
            }
            string url = urlHelper.Action(action, controller, rv);
            TagBuilder tag = new TagBuilder("a");
            string icon = "";
            
            // The trailing space separates the icon from the encoded link text.
            if (!string.IsNullOrEmpty(iconClass)) { icon = "<i class ='" + iconClass + "'></i> "; }
            
            tag.InnerHtml = icon + HttpUtility.HtmlEncode(linkText);
            tag.MergeAttribute("href", url);
            // Only a null anchorTitle falls back to linkText; an empty string gives an empty
            // title.
            tag.Attributes.Add("title", anchorTitle ?? linkText);

            TagBuilder liTag = new TagBuilder("li");
            liTag.InnerHtml = tag.ToString(TagRenderMode.Normal);

            // The li gets "active" only when area, controller and action of the current request
            // all match this link. With useActiveClass false the route is not inspected at all.
            if (useActiveClass && CheckForActiveItem(helper, action, controller, area))
            {
                liTag.AddCssClass("active");
            }
            return MvcHtmlString.Create(liTag.ToString(TagRenderMode.Normal));
        }

        /// <summary>
        /// Area is compared against the route's DataTokens, where MVC records the area of an area
        /// route. Controller and action are compared against RouteData.Values. All three must
        /// match, and the first mismatch returns false.
        /// </summary>
        private static bool CheckForActiveItem(HtmlHelper helper, string action, string controller, string area)
        {
            if (!CheckIfTokenMatches(helper, area, "area")) { return false; }
            if (!CheckIfValueMatches(helper, controller, "controller")) { return false; }
            if (!CheckIfValueMatches(helper, action, "action")) { return false; }
            return true;
        }

        /// <summary>
        /// Check if the current request route contains what we expect this value to be
        /// </summary>
        private static bool CheckIfValueMatches(HtmlHelper helper, string item, string dataToken)
        {
            // The route value is cast, so a non-string value under this key would throw
            // InvalidCastException. == compares ordinally and case-sensitively: a link built for
            // "Users" is not marked active when the request was routed as "users". A missing value
            // matches only a null or empty expected value.
            string currentAction = (string)helper.ViewContext.RouteData.Values[dataToken];
            if (currentAction == null) { return string.IsNullOrEmpty(item); } // If we were expecting this value to be empty, return True; otherwise, return false
            return currentAction == item;
        }

        private static bool CheckIfTokenMatches(HtmlHelper helper, string item, string dataToken)
        {
            // A route outside any area has no area token, so it matches only links built with a
            // null or empty area. An area route matches only its exact, case-sensitive name.
            string token = (string)helper.ViewContext.RouteData.DataTokens[dataToken];
            if (dataToken == "action" && item == "Index" && string.IsNullOrEmpty(token)) { return true; }
            if (dataToken == "controller" && item == "Home" && string.IsNullOrEmpty(token)) { return true; }
            
            // Else, If we were expecting this value to be empty, return True; otherwise, return false
            if (token == null) { return string.IsNullOrEmpty(item); } 
            return token == item;
        }
        #endregion

        #region Field Pairs (bootstrap) ---------------------------------------------------------------------
        public static MvcHtmlString Label(this HtmlHelper helper, string expression, object htmlAttributes, bool isRequired = false)
        {
            // The anonymous object is turned into a dictionary by property name. Underscores are
            // kept as they are, so data_x stays "data_x" rather than becoming "data-x".
            return Label(helper, expression, new RouteValueDictionary(htmlAttributes), isRequired);
        }

        public static MvcHtmlString Label(this HtmlHelper helper, string expression, IDictionary<string, object> htmlAttributes, bool isRequired = false)
        {
            // Get model information
            ModelMetadata metadata = ModelMetadata.FromStringExpression(expression, helper.ViewData);
            string htmlFieldName = ExpressionHelper.GetExpressionText(expression);
            // DisplayName wins, then PropertyName, then the last dotted part of the expression:
            // "Address.City" without metadata names reads "City". When all three are empty nothing
            // is rendered at all.
            string labelText = metadata.DisplayName ?? metadata.PropertyName ?? htmlFieldName.Split('.').Last();

            if (string.IsNullOrEmpty(labelText))
            {
                return MvcHtmlString.Empty;
            }

            //
            // Build label
            //
            TagBuilder tag = new TagBuilder("label");
            tag.MergeAttributes(htmlAttributes);
            // A caller-supplied for attribute wins. Otherwise it is the full field id, which
            // includes any template prefix and replaces dots with underscores, e.g. "Address.City"
            // becomes "Address_City".
            if (!tag.Attributes.ContainsKey("for"))
            {
                tag.Attributes.Add("for", helper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldId(htmlFieldName));
            }

            // The required marker goes before the text and the " : " suffix after it. Both are
            // fixed markup, while the label text is HTML-encoded.
            tag.InnerHtml = isRequired ? "<span class='required-field'>*&nbsp;</span>" : "" ;

            tag.InnerHtml += HttpUtility.HtmlEncode(labelText);          // Show my name

            tag.InnerHtml += "<span><strong>&nbsp;:&nbsp;</strong></span>";
            return MvcHtmlString.Create(tag.ToString(TagRenderMode.Normal));
        }

        public static MvcHtmlString LabelFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> expression, object htmlAttributes, bool isRequired = false)
        {
            return LabelFor(helper, expression, new RouteValueDictionary(htmlAttributes), isRequired);
        }

        public static MvcHtmlString LabelFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> expression, IDictionary<string, object> htmlAttributes, bool isRequired = false)
        {
            ModelMetadata metadata = ModelMetadata.FromLambdaExpression(expression, helper.ViewData);
            // GetExpressionText turns m => m.Address.City into "Address.City"; GetFullHtmlFieldId
            // adds the template prefix below.
            string htmlFieldName = ExpressionHelper.GetExpressionText((LambdaExpression)expression);

            // Same order as Label: DisplayName, then PropertyName, then the last dotted part.
            string labelText = metadata.DisplayName ?? metadata.PropertyName ?? htmlFieldName.Split('.').Last();

            if (string.IsNullOrEmpty(labelText))
            {
                return MvcHtmlString.Empty;
            }

            TagBuilder tag = new TagBuilder("label");
            tag.MergeAttributes(htmlAttributes);
            if (!tag.Attributes.ContainsKey("for"))
            {
                tag.Attributes.Add("for", helper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldId(htmlFieldName));
            }

            tag.InnerHtml = isRequired ? "<span class='required-field'>*&nbsp;</span>" : "";
            tag.InnerHtml += HttpUtility.HtmlEncode(labelText);
            tag.InnerHtml += "<span><strong>&nbsp;:&nbsp;</strong></span>";
            return MvcHtmlString.Create(tag.ToString(TagRenderMode.Normal));
        }

        /// <summary>
        /// Render a field pair (control group), display only!
        /// </summary>
        public static MvcHtmlString FieldPairDisplay(this HtmlHelper helper, string text, string value, object labelHtmlAttributes=null,
            string wrapperClass = "", string helpText = "", ControlSize size = ControlSize.large, ControlGroupStatus status = ControlGroupStatus.None)
        {
            // Format class parameters
            string fieldSize = size.ToFriendlyString();
            string controlStatus = string.IsNullOrEmpty(status.ToFriendlyString()) ? "" : " " + status.ToFriendlyString();
            string wrapperClassCssClass = string.IsNullOrEmpty(wrapperClass) ? "" : " " + wrapperClass;
            string fieldHelp = "";

            // Empty text returns nothing. An empty value still renders an empty display span.
            if (string.IsNullOrEmpty(text))
            {
                return MvcHtmlString.Empty;
            }

            // Build the label
            TagBuilder tagLabel = new TagBuilder("label");
            // A null labelHtmlAttributes gives an empty dictionary. This label has no for
            // attribute, since there is no input for it to point at.
            tagLabel.MergeAttributes(new RouteValueDictionary(labelHtmlAttributes));
            tagLabel.AddCssClass("control-label");
            tagLabel.InnerHtml += HttpUtility.HtmlEncode(text);
            tagLabel.InnerHtml += "<span><strong>&nbsp;:&nbsp;</strong></span>";

            if (!string.IsNullOrEmpty(helpText))
            {
                TagBuilder tagHelp = new TagBuilder("p");
                tagHelp.AddCssClass("help-block");
                tagHelp.InnerHtml = HttpUtility.HtmlEncode(helpText);
                fieldHelp = tagHelp.ToString(TagRenderMode.Normal);
            }

            // Display only!! Build the input field
            TagBuilder tagField = new TagBuilder("span");
            tagField.AddCssClass(string.Format("{0} uneditable-input", fieldSize));
            // SetInnerText encodes the value, so markup in it is shown as text.
            tagField.SetInnerText(value);

            // Build starter div
            const string groupDiv = @"<div class=""control-group{0}{1}"">" +
                                            @"{2}" +
                                            @"<div class=""controls"">" +
                                                @"{3}" +
                                            @"{4}</div>" +
                                        @"</div>";

            // MvcHtmlString arguments are formatted through ToString, which returns their raw
            // HTML, so they are not encoded a second time.
            string resultString = string.Format(groupDiv, controlStatus, wrapperClassCssClass,   // Formatting
                MvcHtmlString.Create(tagLabel.ToString(TagRenderMode.Normal)),     // label
                MvcHtmlString.Create(tagField.ToString(TagRenderMode.Normal)),     // input
                fieldHelp);
            return MvcHtmlString.Create(resultString);
        }

        /// <summary>
        /// Render a field label!  Display's just a label, no field, pretty basic
        /// </summary>
        public static MvcHtmlString FieldPairLabel(this HtmlHelper helper, string expression, object labelHtmlAttributes = null, string valueOverride = "",
            ControlSize size = ControlSize.large, string wrapperClass = "", string helpText = "", ControlGroupStatus status = ControlGroupStatus.None)
        {
            // Format class parameters
            string fieldSize = size.ToFriendlyString();
            string controlStatus = string.IsNullOrEmpty(status.ToFriendlyString()) ? "" : " " + status.ToFriendlyString();
            string wrapperClassCssClass = string.IsNullOrEmpty(wrapperClass) ? "" : " " + wrapperClass;
            string fieldHelp = "";

            // Get model information
            ModelMetadata metadata = ModelMetadata.FromStringExpression(expression, helper.ViewData);
            // A null model shows as empty text. Otherwise the model's ToString() text is shown,
            // e.g. a DateTime in the current culture's format.
            string oldText = metadata.Model != null ? ((metadata.Model).ToString()) : "";
            // A non-empty valueOverride replaces the model text; an empty override keeps it.
            string labelValue = string.IsNullOrEmpty(valueOverride) ? oldText : valueOverride;

            string htmlFieldName = ExpressionHelper.GetExpressionText(expression);
            string labelText = metadata.DisplayName ?? metadata.PropertyName ?? htmlFieldName.Split('.').Last();

            if (string.IsNullOrEmpty(labelText))
            {
                return MvcHtmlString.Empty;
            }

            // Build the label
            TagBuilder tagLabel = new TagBuilder("label");
            tagLabel.MergeAttributes(new RouteValueDictionary(labelHtmlAttributes));
            tagLabel.AddCssClass("control-label");
            if (!tagLabel.Attributes.ContainsKey("for"))
            {
                tagLabel.Attributes.Add("for", helper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldId(htmlFieldName));
            }

            tagLabel.InnerHtml += HttpUtility.HtmlEncode(labelText);          // Show my name
            tagLabel.InnerHtml += "<span><strong>&nbsp;:&nbsp;</strong></span>";

            if (!string.IsNullOrEmpty(helpText))
            {
                TagBuilder tagHelp = new TagBuilder("p");
                tagHelp.AddCssClass("help-block");
                tagHelp.InnerHtml = HttpUtility.HtmlEncode(helpText);
                fieldHelp = tagHelp.ToString(TagRenderMode.Normal);
            }

            TagBuilder tagInput = new TagBuilder("span");
            tagInput.AddCssClass(string.Format("{0} uneditable-input", fieldSize));
            // id and name both take the sanitized field id, e.g. "Address_City". A span is not an
            // input, so this value is not submitted with a form.
            tagInput.Attributes.Add("id", helper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldId(htmlFieldName));
            tagInput.Attributes.Add("name", helper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldId(htmlFieldName));
            tagInput.SetInnerText(labelValue);

            // Put it all together
            const string groupDiv = @"<div class=""control-group{0}{1}"">" +
                                            @"{2}" +
                                            @"<div class=""controls"">" +
                                                @"{3}" +
                                            @"{4}</div>" +
                                        @"</div>";

            string resultString = string.Format(groupDiv, controlStatus, wrapperClassCssClass,   // Formatting
                MvcHtmlString.Create(tagLabel.ToString(TagRenderMode.Normal)),     // label
                MvcHtmlString.Create(tagInput.ToString(TagRenderMode.Normal)),     // input
                fieldHelp);
            return MvcHtmlString.Create(resultString);
        }

        
        /// <summary>
        /// Render a field label!  Display's just a label, no field, pretty basic
        /// </summary>
        public static MvcHtmlString FieldPairLabelFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> expression, object labelHtmlAttributes = null, 
            string valueOverride = "", ControlSize size = ControlSize.large, string wrapperClass = "", string helpText = "", ControlGroupStatus status = ControlGroupStatus.None)
        {
            // Format class parameters
            string fieldSize = size.ToFriendlyString();
            string controlStatus = string.IsNullOrEmpty(status.ToFriendlyString()) ? "" : " " + status.ToFriendlyString();
            string wrapperClassCssClass = string.IsNullOrEmpty(wrapperClass) ? "" : " " + wrapperClass;
            string fieldHelp = "";

            // Get model information
            ModelMetadata metadata = ModelMetadata.FromLambdaExpression(expression, helper.ViewData);
            string labelValue = "";
            // Here valueOverride applies only when the model value is non-null. A null model shows
            // empty even when an override is given, unlike FieldPairLabel.
            if (metadata.Model != null)
            {
                labelValue = string.IsNullOrEmpty(valueOverride) ? metadata.Model.ToString() : valueOverride;
            }

            string htmlFieldName = ExpressionHelper.GetExpressionText(expression);
            string labelText = metadata.DisplayName ?? metadata.PropertyName ?? htmlFieldName.Split('.').Last();

            if (string.IsNullOrEmpty(labelText))
            {
                return MvcHtmlString.Empty;
            }

            // Build the label
            TagBuilder tagLabel = new TagBuilder("label");
            tagLabel.MergeAttributes(new RouteValueDictionary(labelHtmlAttributes));
            tagLabel.AddCssClass("control-label");
            if (!tagLabel.Attributes.ContainsKey("for"))
            {
                tagLabel.Attributes.Add("for", helper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldId(htmlFieldName));
            }

            tagLabel.InnerHtml += HttpUtility.HtmlEncode(labelText);          // Show my name
            tagLabel.InnerHtml += "<span><strong>&nbsp;:&nbsp;</strong></span>";

            if (!string.IsNullOrEmpty(helpText))
            {
                TagBuilder tagHelp = new TagBuilder("p");
                tagHelp.AddCssClass("help-block");
                tagHelp.InnerHtml = HttpUtility.HtmlEncode(helpText);
                fieldHelp = tagHelp.ToString(TagRenderMode.Normal);
            }

            TagBuilder tagInput = new TagBuilder("span");
            tagInput.AddCssClass(string.Format("{0} uneditable-input", fieldSize));
            tagInput.SetInnerText(labelValue);

            // Put it all together
            const string groupDiv = @"<div class=""control-group{0}{1}"">" +
                                            @"{2}" +
                                            @"<div class=""controls"">" +
                                                @"{3}" + @"{5}" +
                                            @"{4}</div>" +
                                        @"</div>";

            string resultString = string.Format(groupDiv, controlStatus, wrapperClassCssClass,   // Formatting
                MvcHtmlString.Create(tagLabel.ToString(TagRenderMode.Normal)),     // label
                MvcHtmlString.Create(tagInput.ToString(TagRenderMode.Normal)),     // input
                fieldHelp,
                helper.HiddenFor(expression));
            return MvcHtmlString.Create(resultString);
        }

        

        /// <summary>
        /// Text box container
        /// </summary>
        public static MvcHtmlString FieldPairTextBox(this HtmlHelper helper, string labelExpression, object labelHtmlAttributes, string textBoxName, object textBoxValue, object textBoxHtmlAttributes,
            ControlSize textBoxSize = ControlSize.large, string wrapperClass = "", string helpText = "", string validationText = "", string prependText = "", 
            ControlGroupStatus status = ControlGroupStatus.None, bool isRequired = false)
        {
            // Format class parameters
            string fieldSize = textBoxSize.ToFriendlyString();
            string controlStatus = string.IsNullOrEmpty(status.ToFriendlyString()) ? "" : " " + status.ToFriendlyString();
            string wrapperClassCssClass = string.IsNullOrEmpty(wrapperClass) ? "" : " " + wrapperClass;
            string fieldHelp = "";
            string prependSpan = "";
            string wrapper = "";

            //
            // Build attributes collection
            //
            RouteValueDictionary labelAttribs = null;
            // RouteValueDictionary keys are case-insensitive, so a caller's "class" is found under
            // "Class" and control-label is appended to it, e.g. "wide" becomes "wide
            // control-label". A caller-supplied for is always overwritten with textBoxName.
            if (labelHtmlAttributes != null)
            {
                // Input attributes were specified, use those.
                labelAttribs = new RouteValueDictionary(labelHtmlAttributes);

                // If "Class" keyword is found, append it, otherwise add class set
                if (labelAttribs["Class"] == null) { labelAttribs.Add("Class", "control-label"); }
                else { labelAttribs["Class"] = labelAttribs["Class"].ToString() + " control-label"; } // No default class was specified, append the class we need

                // This is the ID we need to associate the label with a textbox
                if (labelAttribs["for"] == null) { labelAttribs.Add("for", textBoxName); }
                else { labelAttribs["for"] = textBoxName; }
            }
            else
            {
                // No attributes were  specified, use set attributes.
                labelAttribs = new RouteValueDictionary() { { "Class", "control-label" }, { "for", textBoxName } };
            }
            
            // Apply attributes
            // Because we are building these inside the method, there is no chance here 
            // for type 'object' being handed to this method, so we don't need to use new RouteValueDictionary(object)
            RouteValueDictionary textBoxAttribs = null;
            // The size class goes after any caller class, e.g. "span4" with ControlSize.large
            // gives "span4 input-large".
            if (textBoxHtmlAttributes != null)
            {
                // Input attributes were specified, use those.
                textBoxAttribs = new RouteValueDictionary(textBoxHtmlAttributes);

                // If "Class" keyword is found, append it, otherwise add class set
                if (textBoxAttribs["Class"] == null) { textBoxAttribs.Add("Class", fieldSize); }
                else { textBoxAttribs["Class"] = textBoxAttribs["Class"].ToString() + " " + fieldSize; } // No default class was specified, append the class we need
                
            }
            else
            {
                // No attributes were specified, use set attributes.
                textBoxAttribs = new RouteValueDictionary() { { "Class", fieldSize } };
            }

            // Set help block
            if (!string.IsNullOrEmpty(helpText))
            {
                TagBuilder tagHelp = new TagBuilder("p");
                tagHelp.AddCssClass("help-block");
                tagHelp.InnerHtml = HttpUtility.HtmlEncode(helpText);
                fieldHelp = tagHelp.ToString(TagRenderMode.Normal);
            }

            // Add the prepend html
            if (!string.IsNullOrEmpty(prependText))
            {
                TagBuilder span = new TagBuilder("span");
                span.AddCssClass("add-on");
                span.InnerHtml = HttpUtility.HtmlEncode(prependText);
                prependSpan = span.ToString(TagRenderMode.Normal);

                // prependText "$" yields an input-prepend div holding an add-on span with "$" and
                // then the text box.
                TagBuilder div = new TagBuilder("div");
                div.AddCssClass("input-prepend");
                // TextBox takes a posted value from ModelState first. textBoxValue is used only
                // when ModelState has no entry for the name, and a null textBoxValue falls back to
                // ViewData under textBoxName.
                div.InnerHtml = prependSpan + helper.TextBox(textBoxName, textBoxValue, textBoxAttribs).ToHtmlString();
                wrapper = div.ToString(TagRenderMode.Normal);
            }

            // The conditional evaluates only one branch, so the text box is rendered once, either
            // inside the prepend wrapper or on its own.
            string inputBox = !string.IsNullOrEmpty(prependText) ? wrapper : helper.TextBox(textBoxName, textBoxValue, textBoxAttribs).ToHtmlString();

            // Set validation block
            TagBuilder tagValidation = new TagBuilder("span");
            // field-validation-valid and data-valmsg-replace mark this span for unobtrusive
            // validation, which finds it through data-valmsg-for and replaces its content with the
            // current message. validationText is the encoded initial content.
            tagValidation.AddCssClass("help-inline field-validation-valid");
            tagValidation.Attributes.Add("data-valmsg-replace", "true");
            tagValidation.Attributes.Add("data-valmsg-for", textBoxName);
            tagValidation.InnerHtml = HttpUtility.HtmlEncode(validationText);

            // Build the final output
            const string groupDiv = @"<div class=""control-group{0}{1}"">" +
                    @"{4}" +       // label
                    @"<div class=""controls"">" +
                        @"{2}" +        // input
                    @"{5}{3}</div>" +           // field help (blank if not set)
                @"</div>";

            // The format indexes do not follow the template's reading order: {4} is the label, {2}
            // the input, {5} the validation span and {3} the help text. Any edit to the template
            // must keep these argument positions in step.
            string resultString = string.Format(groupDiv,
                controlStatus,
                wrapperClassCssClass,
                inputBox,
                fieldHelp,
                Label(helper, labelExpression, labelAttribs, isRequired).ToHtmlString(),  // Generate label attributes
                tagValidation.ToString(TagRenderMode.Normal));
            return MvcHtmlString.Create(resultString);
        }

        /// <summary>
        /// Both expressions share TValue, so the label property and the text box property must be
        /// of the same type. The label's for attribute comes from labelExpression, not from the
        /// text box.
        /// </summary>
        public static MvcHtmlString FieldPairTextBoxFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> labelExpression, object labelHtmlAttributes, Expression<Func<TModel, TValue>> textBoxExpression, object textBoxHtmlAttributes,
            ControlSize textBoxSize = ControlSize.large, string wrapperClass = "", string helpText = "", string validationText = "", string prependText = "",
            ControlGroupStatus status = ControlGroupStatus.None, bool isRequired = false)
        {
            // Format class parameters
            string fieldSize = textBoxSize.ToFriendlyString();
            string controlStatus = string.IsNullOrEmpty(status.ToFriendlyString()) ? "" : " " + status.ToFriendlyString();
            string wrapperClassCssClass = string.IsNullOrEmpty(wrapperClass) ? "" : " " + wrapperClass;
            string fieldHelp = "";
            string prependSpan = "";
            string wrapper = "";

            //
            // Build attributes collection
            //
            RouteValueDictionary labelAttribs = null;
            // Same "Class" merge as FieldPairTextBox, but no for attribute is set, so LabelFor
            // points the label at the label expression's field id.
            if (labelHtmlAttributes != null)
            {
                // Input attributes were specified, use those.
                labelAttribs = new RouteValueDictionary(labelHtmlAttributes);

                // If "Class" keyword is found, append it, otherwise add class set
                if (labelAttribs["Class"] == null) { labelAttribs.Add("Class", "control-label"); }
                else { labelAttribs["Class"] = labelAttribs["Class"].ToString() + " control-label"; } // No default class was specified, append the class we need

            }
            else
            {
                // No attributes were  specified, use set attributes.
                labelAttribs = new RouteValueDictionary() { { "Class", "control-label" } };
            }

            // Apply attributes
            // For the TextBox(), we don't need the attributes as html encoded, but rather as a collection.
            RouteValueDictionary textBoxAttribs = null;
            // The size class goes after any caller class, as in FieldPairTextBox.
            if (textBoxHtmlAttributes != null)
            {
                // Input attributes were specified, use those.
                textBoxAttribs = new RouteValueDictionary(textBoxHtmlAttributes);

                // If "Class" keyword is found, append it, otherwise add class set
                if (textBoxAttribs["Class"] == null) { textBoxAttribs.Add("Class", fieldSize); }
                else { textBoxAttribs["Class"] = textBoxAttribs["Class"].ToString() + " " + fieldSize; } // No default class was specified, append the class we need
            }
            else
            {
                // No attributes were specified, use set attributes.
                textBoxAttribs = new RouteValueDictionary() { { "Class", fieldSize } };
            }

            // Set help block
            if (!string.IsNullOrEmpty(helpText))
            {
                TagBuilder tagHelp = new TagBuilder("p");
                tagHelp.AddCssClass("help-block");
                tagHelp.InnerHtml = HttpUtility.HtmlEncode(helpText);
                fieldHelp = tagHelp.ToString(TagRenderMode.Normal);
            }

            // Add the prepend html
            if (!string.IsNullOrEmpty(prependText))
            {
                TagBuilder span = new TagBuilder("span");
                span.AddCssClass("add-on");
                span.InnerHtml = HttpUtility.HtmlEncode(prependText);
                prependSpan = span.ToString(TagRenderMode.Normal);

                TagBuilder div = new TagBuilder("div");
                div.AddCssClass("input-prepend");
                // TextBoxFor, like TextBox, prefers a posted ModelState value over the model's
                // value.
                div.InnerHtml = prependSpan + helper.TextBoxFor(textBoxExpression, textBoxAttribs).ToHtmlString();
                wrapper = div.ToString(TagRenderMode.Normal);
            }

            string inputBox = !string.IsNullOrEmpty(prependText) ? wrapper : helper.TextBoxFor(textBoxExpression, textBoxAttribs).ToHtmlString();

            // Set validation block
            TagBuilder tagValidation = new TagBuilder("span");
            tagValidation.AddCssClass("help-inline field-validation-valid");
            tagValidation.Attributes.Add("data-valmsg-replace", "true");
            // The span is keyed by the text box expression's full name with the template prefix
            // applied, passed through CreateSanitizedId.
            var fieldName = TagBuilder.CreateSanitizedId(helper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(ExpressionHelper.GetExpressionText(textBoxExpression)));
            tagValidation.Attributes.Add("data-valmsg-for", fieldName);
            tagValidation.InnerHtml = HttpUtility.HtmlEncode(validationText);

            // Build the final output
            const string groupDiv = @"<div class=""control-group{0}{1}"">" +
                    @"{4}" +       // label
                    @"<div class=""controls"">" +
                        @"{2}" +        // input
                    @"{5}{3}</div>" +           // field help (blank if not set)
                @"</div>";

            // Same index layout as FieldPairTextBox: {4} label, {2} input, {5} validation, {3}
            // help.
            string resultString = string.Format(groupDiv,
                controlStatus,
                wrapperClassCssClass,
                inputBox,
                fieldHelp,
                LabelFor(helper, labelExpression, labelAttribs, isRequired).ToHtmlString(),  // Generate label attributes
                tagValidation.ToString(TagRenderMode.Normal));
            return MvcHtmlString.Create(resultString);
        }

        /// <summary>
        /// Input type Password
        /// </summary>
        public static MvcHtmlString FieldPairPasswordFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> labelExpression, object labelHtmlAttributes, Expression<Func<TModel, TValue>> textBoxExpression, object textBoxHtmlAttributes,
            ControlSize textBoxSize = ControlSize.large, string wrapperClass = "", string helpText = "", string validationText = "", string prependText = "",
            ControlGroupStatus status = ControlGroupStatus.None, bool isRequired = false)
        {
            // Format class parameters
            string fieldSize = textBoxSize.ToFriendlyString();
            string controlStatus = string.IsNullOrEmpty(status.ToFriendlyString()) ? "" : " " + status.ToFriendlyString();
            string wrapperClassCssClass = string.IsNullOrEmpty(wrapperClass) ? "" : " " + wrapperClass;
            string fieldHelp = "";
            string prependSpan = "";
            string wrapper = "";

            // Build attributes collection
            RouteValueDictionary labelAttribs = null;
            if (labelHtmlAttributes != null)
            {
                // Input attributes were specified, use those.
                labelAttribs = new RouteValueDictionary(labelHtmlAttributes);

                // If "Class" keyword is found, append it, otherwise add class set
                if (labelAttribs["Class"] == null) { labelAttribs.Add("Class", "control-label"); }
                else { labelAttribs["Class"] = labelAttribs["Class"].ToString() + " control-label"; } // No default class was specified, append the class we need
            }
            else
            {
                // No attributes were  specified, use set attributes.
                labelAttribs = new RouteValueDictionary() { { "Class", "control-label" } };
            }

            // Apply attributes
            // For the PasswordFor(), we don't need the attributes as html encoded, but rather as a collection.
            RouteValueDictionary textBoxAttribs = null;
            if (textBoxHtmlAttributes != null)
            {
                // Input attributes were specified, use those.
                textBoxAttribs = new RouteValueDictionary(textBoxHtmlAttributes);

                // If "Class" keyword is found, append it, otherwise add class set
                if (textBoxAttribs["Class"] == null) { textBoxAttribs.Add("Class", fieldSize); }
                else { textBoxAttribs["Class"] = textBoxAttribs["Class"].ToString() + " " + fieldSize; } // No default class was specified, append the class we need
            }
            else
            {
                // No attributes were specified, use set attributes.
                textBoxAttribs = new RouteValueDictionary() { { "Class", fieldSize } };
            }

            // Set help block
            if (!string.IsNullOrEmpty(helpText))
            {
                TagBuilder tagHelp = new TagBuilder("p");
                tagHelp.AddCssClass("help-block");
                tagHelp.InnerHtml = HttpUtility.HtmlEncode(helpText);
                fieldHelp = tagHelp.ToString(TagRenderMode.Normal);
            }

            // Add the prepend html
            if (!string.IsNullOrEmpty(prependText))
            {
                TagBuilder span = new TagBuilder("span");
                span.AddCssClass("add-on");
                span.InnerHtml = HttpUtility.HtmlEncode(prependText);
                prependSpan = span.ToString(TagRenderMode.Normal);

                TagBuilder div = new TagBuilder("div");
                div.AddCssClass("input-prepend");
                // PasswordFor never writes the model value back into the field, so the box is
                // empty on every render.
                div.InnerHtml = prependSpan + helper.PasswordFor(textBoxExpression, textBoxAttribs).ToHtmlString();
                wrapper = div.ToString(TagRenderMode.Normal);
            }

            string inputBox = !string.IsNullOrEmpty(prependText) ? wrapper : helper.PasswordFor(textBoxExpression, textBoxAttribs).ToHtmlString();

            // Set validation block
            TagBuilder tagValidation = new TagBuilder("span");
            tagValidation.AddCssClass("help-inline field-validation-valid");
            tagValidation.Attributes.Add("data-valmsg-replace", "true");
            var fieldName = TagBuilder.CreateSanitizedId(helper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(ExpressionHelper.GetExpressionText(textBoxExpression)));
            tagValidation.Attributes.Add("data-valmsg-for", fieldName);
            tagValidation.InnerHtml = HttpUtility.HtmlEncode(validationText);

            // Build the final output
            const string groupDiv = @"<div class=""control-group{0}{1}"">" +
                    @"{4}" +       // label
                    @"<div class=""controls"">" +
                        @"{2}" +        // input
                    @"{5}{3}</div>" +           // field help (blank if not set)
                @"</div>";

            // Same index layout as the text box variants: {4} label, {2} input, {5} validation,
            // {3} help.
            string resultString = string.Format(groupDiv,
                controlStatus,
                wrapperClassCssClass,
                inputBox,
                fieldHelp,
                LabelFor(helper, labelExpression, labelAttribs, isRequired).ToHtmlString(),  // Generate label attributes
                tagValidation.ToString(TagRenderMode.Normal));
            return MvcHtmlString.Create(resultString);
        }

        /// <summary>
        /// Check Box
        /// </summary>
        public static MvcHtmlString FieldPairCheckBox(this HtmlHelper helper, string labelExpression, object labelHtmlAttributes, string checkBoxName, bool checkBoxValue, object checkBoxHtmlAttributes,
            string checkboxDescription = "", string wrapperClass = "", string helpText = "", string validationText = "", ControlGroupStatus status = ControlGroupStatus.None, bool isRequired = false)
        {
            // Format class parameters
            string controlStatus = string.IsNullOrEmpty(status.ToFriendlyString()) ? "" : " " + status.ToFriendlyString();
            string wrapperClassCssClass = string.IsNullOrEmpty(wrapperClass) ? "" : " " + wrapperClass;
            string fieldHelp = "";

            // Apply attributes
            RouteValueDictionary labelAttribs = null;
            // A caller-supplied for is replaced with checkBoxName, so the outer label always
            // targets this checkbox.
            if (labelHtmlAttributes != null)
            {
                // Input attributes were specified, use those.
                labelAttribs = new RouteValueDictionary(labelHtmlAttributes);

                // If "Class" keyword is found, append it, otherwise add class set
                if (labelAttribs["Class"] == null) { labelAttribs.Add("Class", "control-label"); } 
                else { labelAttribs["Class"] = labelAttribs["Class"].ToString() + " control-label"; } // No default class was specified, append the class we need

                // This is the ID we need to associate the label with a textbox
                if (labelAttribs["for"] == null) {  labelAttribs.Add("for", checkBoxName); } 
                else { labelAttribs["for"] = checkBoxName; }
            }
            else
            {
                // No attributes were  specified, use set attributes.
                labelAttribs = new RouteValueDictionary() { { "Class", "control-label" }, { "for", checkBoxName } };
            }

            // Set help block
            if (!string.IsNullOrEmpty(helpText))
            {
                TagBuilder tagHelp = new TagBuilder("p");
                tagHelp.AddCssClass("help-block");
                tagHelp.InnerHtml = HttpUtility.HtmlEncode(helpText);
                fieldHelp = tagHelp.ToString(TagRenderMode.Normal);
            }

            // Set validation block
            TagBuilder tagValidation = new TagBuilder("span");
            tagValidation.AddCssClass("help-inline field-validation-valid checkbox");
            tagValidation.Attributes.Add("data-valmsg-replace", "true");
            tagValidation.Attributes.Add("data-valmsg-for", checkBoxName);
            tagValidation.InnerHtml = HttpUtility.HtmlEncode(validationText);

            // Build the final output
            const string groupDiv = @"<div class=""control-group{0}{1}"">" +
                    @"{4}" +    // label 
                    @"<div class=""controls""><label class=""checkbox"">" +
                        @"{2}" +    // input
                            @"{5}" + // label description
                        @"{6}</label>" + // input validation text
                    @"{3}</div>" + // field help (blank if not set)
                @"</div>";

            // {2} is the checkbox and {5} the description, both inside the inner checkbox label;
            // {6} is the validation span and {3} the help text below it.
            string resultString = string.Format(groupDiv,
                controlStatus,
                wrapperClassCssClass,
                helper.CheckBox(checkBoxName, checkBoxValue, checkBoxHtmlAttributes).ToHtmlString(),
                fieldHelp,
                Label(helper, labelExpression, labelAttribs, isRequired).ToHtmlString(),
                checkboxDescription,
                tagValidation.ToString(TagRenderMode.Normal));
            return MvcHtmlString.Create(resultString);
        }

        /// <summary>
        /// checkboxExpression must point at a non-nullable bool, since the expression type is fixed
        /// to Boolean.
        /// </summary>
        public static MvcHtmlString FieldPairCheckboxFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> labelExpression, object labelHtmlAttributes, 
            Expression<Func<TModel, Boolean>> checkboxExpression, string checkboxClass = "", string checkboxDescription = "", string validationText = "", string helpText = "",
            string labelClass = "", string wrapperClass = "", ControlGroupStatus status = ControlGroupStatus.None, bool isRequired = false)
        {
            // Format class parameters
            string controlStatus = string.IsNullOrEmpty(status.ToFriendlyString()) ? "" : " " + status.ToFriendlyString();
            string wrapperClassCssClass = string.IsNullOrEmpty(wrapperClass) ? "" : " " + wrapperClass;
            string fieldHelp = "";

            // Apply attributes
            RouteValueDictionary labelAttribs = null;
            if (labelHtmlAttributes != null)
            {
                // Input attributes were specified, use those.
                labelAttribs = new RouteValueDictionary(labelHtmlAttributes);

                // If "Class" keyword is found, append it, otherwise add class set
                if (labelAttribs["Class"] == null) { labelAttribs.Add("Class", "control-label"); }
                else { labelAttribs["Class"] = labelAttribs["Class"].ToString() + " control-label"; } // No default class was specified, append the class we need
            }
            else
            {
                // No attributes were  specified, use set attributes.
                labelAttribs = new RouteValueDictionary() { { "Class", "control-label" } };
            }

            // Set help block
            if (!string.IsNullOrEmpty(helpText))
            {
                TagBuilder tagHelp = new TagBuilder("p");
                tagHelp.AddCssClass("help-block");
                tagHelp.InnerHtml = HttpUtility.HtmlEncode(helpText);
                fieldHelp = tagHelp.ToString(TagRenderMode.Normal);
            }

            // Set validation block
            TagBuilder tagValidation = new TagBuilder("span");
            tagValidation.AddCssClass("help-inline field-validation-valid");
            tagValidation.Attributes.Add("data-valmsg-replace", "true");
            var fieldName = TagBuilder.CreateSanitizedId(helper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(ExpressionHelper.GetExpressionText(checkboxExpression)));
            tagValidation.Attributes.Add("data-valmsg-for", fieldName);
            tagValidation.InnerHtml = HttpUtility.HtmlEncode(validationText);

            // Build the final output
            const string groupDiv = @"<div class=""control-group{0}{1}"">" +
                    @"{4}" +    // label 
                    @"<div class=""controls""><label class=""checkbox"">" +
                        @"{2}" +    // input
                            @"{5}" + // label description
                        @"{6}</label>" + // input validation text
                    @"{3}</div>" + // field help (blank if not set)
                @"</div>";

            // Same index layout as FieldPairCheckBox.
            string resultString = string.Format(groupDiv,
                controlStatus,
                wrapperClassCssClass,
                helper.CheckBoxFor(checkboxExpression, new { @class = checkboxClass }).ToHtmlString(),
                fieldHelp,
                LabelFor(helper, labelExpression, labelAttribs, isRequired).ToHtmlString(),
                checkboxDescription,
                tagValidation.ToString(TagRenderMode.Normal));
            return MvcHtmlString.Create(resultString);
        }

        /// <summary>
        /// DropDownList box
        /// </summary>
        public static MvcHtmlString FieldPairDropDownList(this HtmlHelper helper, string labelExpression, object labelHtmlAttributes, string dropDownExpression, 
            IEnumerable<SelectListItem> selectList, object dropDownHtmlAttributes, string optionLabel = "", string validationText = "", string helpText = "", 
            string labelClass = "", string wrapperClass = "", ControlGroupStatus status = ControlGroupStatus.None, bool isRequired = false)
        {
            // OptionLabel logic
            if (optionLabel == "") { optionLabel = ConfigurationManager.AppSettings["SelectListDefaultText"]; } // If it's blank, set it to default text
            else if (optionLabel == null) { optionLabel = null; } // If it's null, don't set any text

            // Format class parameters
            string controlStatus = string.IsNullOrEmpty(status.ToFriendlyString()) ? "" : " " + status.ToFriendlyString();
            string wrapperClassCssClass = string.IsNullOrEmpty(wrapperClass) ? "" : " " + wrapperClass;
            string fieldHelp = "";

            // Apply attributes
            RouteValueDictionary labelAttribs = null;
            if (labelHtmlAttributes != null)
            {
                // Input attributes were specified, use those.
                labelAttribs = new RouteValueDictionary(labelHtmlAttributes);

                // If "Class" keyword is found, append it, otherwise add class set
                if (labelAttribs["Class"] == null) { labelAttribs.Add("Class", "control-label"); }
                else { labelAttribs["Class"] = labelAttribs["Class"].ToString() + " control-label"; } // No default class was specified, append the class we need
            }
            else
            {
                // No attributes were  specified, use set attributes.
                labelAttribs = new RouteValueDictionary() { { "Class", "control-label" } };
            }
            
            // Set help block
            if (!string.IsNullOrEmpty(helpText))
            {
                TagBuilder tagHelp = new TagBuilder("p");
                tagHelp.AddCssClass("help-block");
                tagHelp.InnerHtml = HttpUtility.HtmlEncode(helpText);
                fieldHelp = tagHelp.ToString(TagRenderMode.Normal);
            }

            // Set validation block
            TagBuilder tagValidation = new TagBuilder("span");
            tagValidation.AddCssClass("help-inline field-validation-valid");
            tagValidation.Attributes.Add("data-valmsg-replace", "true");
            // The span is keyed by the dropdown's full name with the template prefix applied,
            // passed through CreateSanitizedId.
            var fieldName = TagBuilder.CreateSanitizedId(helper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(ExpressionHelper.GetExpressionText(dropDownExpression)));
            tagValidation.Attributes.Add("data-valmsg-for", fieldName);
            tagValidation.InnerHtml = HttpUtility.HtmlEncode(validationText);

            // Build the final output
            const string groupDiv = @"<div class=""control-group{0}{1}"">" +
                    @"{4}" +       // label
                    @"<div class=""controls"">" +
                        @"{2}" + @"{5}" +       // input
                    @"{3}</div>" +           // field help (blank if not set)
                @"</div>";

            // optionLabel is resolved before this point. An empty string takes the
            // SelectListDefaultText app setting, and if that key is missing the label becomes
            // null. A null label renders no placeholder option. Any other text is used as given.
            string resultString = string.Format(groupDiv,
                controlStatus,
                wrapperClassCssClass,
                helper.DropDownList(dropDownExpression, selectList, optionLabel, dropDownHtmlAttributes).ToHtmlString(),
                fieldHelp,
                Label(helper, labelExpression, labelAttribs, isRequired).ToHtmlString(),  // Generate label attributes
                tagValidation.ToString(TagRenderMode.Normal));
            return MvcHtmlString.Create(resultString);
        }

        public static MvcHtmlString FieldPairDropDownListFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> labelExpression, object labelHtmlAttributes,
            Expression<Func<TModel, TValue>> dropDownExpression, IEnumerable<SelectListItem> selectList, object dropDownHtmlAttributes, string optionLabel = "", string validationText = "", string helpText = "",
            string labelClass = "", string wrapperClass = "", ControlGroupStatus status = ControlGroupStatus.None, bool isRequired = false, string[] selectedValues = null)
        {
            // OptionLabel logic
            if (optionLabel == "") { optionLabel = ConfigurationManager.AppSettings["SelectListDefaultText"]; } // If it's blank, set it to default text
            else if (optionLabel == null) { optionLabel = null; } // If it's null, don't set any text

            // Format class parameters
            string controlStatus = string.IsNullOrEmpty(status.ToFriendlyString()) ? "" : " " + status.ToFriendlyString();
            string wrapperClassCssClass = string.IsNullOrEmpty(wrapperClass) ? "" : " " + wrapperClass;
            string fieldHelp = "";

            // Apply attributes
            RouteValueDictionary labelAttribs = null;
            if (labelHtmlAttributes != null)
            {
                // Input attributes were specified, use those.
                labelAttribs = new RouteValueDictionary(labelHtmlAttributes);

                // If "Class" keyword is found, append it, otherwise add class set
                if (labelAttribs["Class"] == null) { labelAttribs.Add("Class", "control-label"); }
                else { labelAttribs["Class"] = labelAttribs["Class"].ToString() + " control-label"; } // No default class was specified, append the class we need
            }
            else
            {
                // No attributes were  specified, use set attributes.
                labelAttribs = new RouteValueDictionary() { { "Class", "control-label" } };
            }

            // Set help block
            if (!string.IsNullOrEmpty(helpText))
            {
                TagBuilder tagHelp = new TagBuilder("p");
                tagHelp.AddCssClass("help-block");
                tagHelp.InnerHtml = HttpUtility.HtmlEncode(helpText);
                fieldHelp = tagHelp.ToString(TagRenderMode.Normal);
            }

            // Set validation block
            TagBuilder tagValidation = new TagBuilder("span");
            tagValidation.AddCssClass("help-inline field-validation-valid");
            tagValidation.Attributes.Add("data-valmsg-replace", "true");
            var fieldName = TagBuilder.CreateSanitizedId(helper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(ExpressionHelper.GetExpressionText(dropDownExpression)));
            tagValidation.Attributes.Add("data-valmsg-for", fieldName);
            tagValidation.InnerHtml = HttpUtility.HtmlEncode(validationText);

            // Mark the passed in values as selected
            if (selectedValues != null && selectedValues.Length > 0)
            {
                // Reached only with at least one selected value; null or an empty array leaves
                // selectList exactly as given. The list is materialised so its items can be
                // marked. SelectListItem is a class, so when selectList holds existing items those
                // same objects are changed, and the marks remain if the list is reused for another
                // control. Items whose value is not listed keep whatever Selected state they
                // already had; nothing is cleared. Matching is exact, case-sensitive comparison on
                // Value: values {"2","5"} over items valued "1" to "5" mark only "2" and "5".
                // selectList is then replaced by the marked list, so the dropdown renders these
                // exact items.
                Action<SelectListItem> markSelected = null;
                var selectListItems = selectList.ToList();
                var selectedItems = selectListItems.Where(it => selectedValues.Contains(it.Value)).Select(it => it.Value);

                if (selectedItems != null)
                {
                    selectListItems = selectList.ToList();
                    markSelected = it =>
                    {
                        if (selectedItems.Contains(it.Value))
                        {
                            it.Selected = true;
                        }
                    };
                    selectListItems.ForEach(markSelected);
                    selectList = selectListItems;
                }
            }


            // Build the final output
            const string groupDiv = @"<div class=""control-group{0}{1}"">" +
                    @"{4}" +       // label
                    @"<div class=""controls"">" +
                        @"{2}" + @"{5}" +       // input
                    @"{3}</div>" +           // field help (blank if not set)
                @"</div>";

            // optionLabel follows the same rule as FieldPairDropDownList: empty takes the
            // SelectListDefaultText setting, null gives no placeholder option.
            string resultString = string.Format(groupDiv,
                controlStatus,
                wrapperClassCssClass,
                helper.DropDownListFor(dropDownExpression, selectList, optionLabel, dropDownHtmlAttributes).ToHtmlString(),
                fieldHelp,
                LabelFor(helper, labelExpression, labelAttribs, isRequired).ToHtmlString(),  // Generate label attributes
                tagValidation.ToString(TagRenderMode.Normal));

            return MvcHtmlString.Create(resultString);
        }

        /// <summary>
        /// TextBox for input type File
        /// </summary>
        public static MvcHtmlString FieldPairFileUploadFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> labelExpression, object labelHtmlAttributes,
            Expression<Func<TModel, TValue>> textBoxExpression, object textBoxHtmlAttributes, ControlSize textBoxSize = ControlSize.large, string wrapperClass = "", string helpText = "",
            string validationText = "", ControlGroupStatus status = ControlGroupStatus.None, bool isRequired = false)
        {
            // Format class parameters
            string fieldSize = textBoxSize.ToFriendlyString();
            string controlStatus = string.IsNullOrEmpty(status.ToFriendlyString()) ? "" : " " + status.ToFriendlyString();
            string wrapperClassCssClass = string.IsNullOrEmpty(wrapperClass) ? "" : " " + wrapperClass;
            string fieldHelp = "";

            // Apply attributes
            RouteValueDictionary labelAttribs = null;
            if (labelHtmlAttributes != null)
            {
                // Input attributes were specified, use those.
                labelAttribs = new RouteValueDictionary(labelHtmlAttributes);

                // If "Class" keyword is found, append it, otherwise add class set
                if (labelAttribs["Class"] == null) { labelAttribs.Add("Class", "control-label"); }
                else { labelAttribs["Class"] = labelAttribs["Class"].ToString() + " control-label"; } // No default class was specified, append the class we need
            }
            else
            {
                // No attributes were  specified, use set attributes.
                labelAttribs = new RouteValueDictionary() { { "Class", "control-label" } };
            }

            // Apply attributes
            // For the FileUploadFor(), we don't need the attributes as html encoded, but rather as a collection.
            RouteValueDictionary textBoxAttribs = null;
            if (textBoxHtmlAttributes != null)
            {
                // Input attributes were specified, use those.
                textBoxAttribs = new RouteValueDictionary(textBoxHtmlAttributes);

                // If "Class" keyword is found, append it, otherwise add class set
                if (textBoxAttribs["Class"] == null) { textBoxAttribs.Add("Class", fieldSize); }
                else { textBoxAttribs["Class"] = textBoxAttribs["Class"].ToString() + " " + fieldSize; } // No default class was specified, append the class we need
            }
            else
            {
                // No attributes were specified, use set attributes.
                textBoxAttribs = new RouteValueDictionary() { { "Class", fieldSize } };
            }
            // Added after the size class. Attributes.Add throws ArgumentException if the caller's
            // attributes already hold a type key. TextBoxFor merges caller attributes before its
            // own type and does not replace them, so this value wins and the input renders as
            // type="file".
            textBoxAttribs.Add("type", "file");

            // Appended last, e.g. "input-large input-file", or "span4 input-large input-file" when
            // the caller passed class "span4".
            textBoxAttribs["Class"] = textBoxAttribs["Class"] + " input-file";

            // Set help block
            if (!string.IsNullOrEmpty(helpText))
            {
                TagBuilder tagHelp = new TagBuilder("p");
                tagHelp.AddCssClass("help-block");
                tagHelp.InnerHtml = HttpUtility.HtmlEncode(helpText);
                fieldHelp = tagHelp.ToString(TagRenderMode.Normal);
            }

            // Set validation block
            TagBuilder tagValidation = new TagBuilder("span");
            tagValidation.AddCssClass("help-inline field-validation-valid");
            tagValidation.Attributes.Add("data-valmsg-replace", "true");
            var fieldName = TagBuilder.CreateSanitizedId(helper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(ExpressionHelper.GetExpressionText(textBoxExpression)));
            tagValidation.Attributes.Add("data-valmsg-for", fieldName);
            tagValidation.InnerHtml = HttpUtility.HtmlEncode(validationText);

            // Build the final output
            const string groupDiv = @"<div class=""control-group{0}{1}"">" +
                    @"{4}" +       // label
                    @"<div class=""controls"">" +
                        @"{2}" + @"{5}" +        // input
                    @"{3}</div>" +           // field help (blank if not set)
                @"</div>";

            string resultString = string.Format(groupDiv,
                controlStatus,
                wrapperClassCssClass,
                helper.TextBoxFor(textBoxExpression, textBoxAttribs).ToHtmlString(),
                fieldHelp,
                LabelFor(helper, labelExpression, labelAttribs, isRequired).ToHtmlString(),  // Generate label attributes
                tagValidation.ToString(TagRenderMode.Normal));
            return MvcHtmlString.Create(resultString);
        }

        /// <summary>
        /// Text box with button container
        /// </summary>
        public static MvcHtmlString FieldPairTextBoxWithButton(this HtmlHelper helper, string labelExpression, object labelHtmlAttributes, string textBoxName, object textBoxValue, object textBoxHtmlAttributes,
            string buttonText, ButtonType buttonType, Dictionary<string, string> buttonAttributes = null, ControlSize textBoxSize = ControlSize.large, string wrapperClass = "", string helpText = "", string validationText = "",
            ControlGroupStatus status = ControlGroupStatus.None, bool isRequired = false, string iconClass = "", string buttonClass = "")
        {
            // Format class parameters
            string fieldSize = textBoxSize.ToFriendlyString();
            string controlStatus = string.IsNullOrEmpty(status.ToFriendlyString()) ? "" : " " + status.ToFriendlyString();
            string wrapperClassCssClass = string.IsNullOrEmpty(wrapperClass) ? "" : " " + wrapperClass;
            string buttonClasses = !string.IsNullOrEmpty(buttonClass) ? string.Format(" {0}", buttonClass) : "";
            string buttonTypes = buttonType.ToFriendlyString();
            string fieldHelp = "";
            TagBuilder tagIcon = null;
            if (!string.IsNullOrEmpty(iconClass)) { tagIcon = new TagBuilder("i"); tagIcon.AddCssClass(iconClass); }

            //
            // Build attributes collection
            //
            RouteValueDictionary labelAttribs = null;
            if (labelHtmlAttributes != null)
            {
                // Input attributes were specified, use those.
                labelAttribs = new RouteValueDictionary(labelHtmlAttributes);

                // If "Class" keyword is found, append it, otherwise add class set
                if (labelAttribs["Class"] == null) { labelAttribs.Add("Class", "control-label"); }
                else { labelAttribs["Class"] = labelAttribs["Class"].ToString() + " control-label"; } // No default class was specified, append the class we need

                // This is the ID we need to associate the label with a textbox
                if (labelAttribs["for"] == null) { labelAttribs.Add("for", textBoxName); }
                else { labelAttribs["for"] = textBoxName; }
            }
            else
            {
                // No attributes were  specified, use set attributes.
                labelAttribs = new RouteValueDictionary() { { "Class", "control-label" }, { "for", textBoxName } };
            }

            // Apply attributes
            // Because we are building these inside the method, there is no chance here 
            // for type 'object' being handed to this method, so we don't need to use new RouteValueDictionary(object)
            RouteValueDictionary textBoxAttribs = null;
            if (textBoxHtmlAttributes != null)
            {
                // Input attributes were specified, use those.
                textBoxAttribs = new RouteValueDictionary(textBoxHtmlAttributes);

                // If "Class" keyword is found, append it, otherwise add class set
                if (textBoxAttribs["Class"] == null) { textBoxAttribs.Add("Class", fieldSize); }
                else { textBoxAttribs["Class"] = textBoxAttribs["Class"].ToString() + " " + fieldSize; } // No default class was specified, append the class we need

            }
            else
            {
                // No attributes were specified, use set attributes.
                textBoxAttribs = new RouteValueDictionary() { { "Class", fieldSize } };
            }

            // Button
            TagBuilder tagButton = new TagBuilder("button");
            if (tagIcon != null) { tagButton.InnerHtml = tagIcon.ToString(TagRenderMode.Normal) + " "; }
            tagButton.InnerHtml += HttpUtility.HtmlEncode(buttonText);
            tagButton.AddCssClass(string.Format("btn last enable-tooltips{0}", buttonClasses));
            // buttonAttributes are added after this with Attributes.Add, which throws
            // ArgumentException on a key already present. They must not repeat "type" or "class",
            // which are set here.
            tagButton.Attributes.Add("type", buttonTypes);

            // Dictionary to register arbitrary attributes with the button
            if (buttonAttributes != null) { foreach (var entry in buttonAttributes) { tagButton.Attributes.Add(entry.Key, entry.Value); } }

            // Set help block
            if (!string.IsNullOrEmpty(helpText))
            {
                TagBuilder tagHelp = new TagBuilder("p");
                tagHelp.AddCssClass("help-block");
                tagHelp.InnerHtml = HttpUtility.HtmlEncode(helpText);
                fieldHelp = tagHelp.ToString(TagRenderMode.Normal);
            }

            // Set validation block
            TagBuilder tagValidation = new TagBuilder("span");
            tagValidation.AddCssClass("help-inline field-validation-valid");
            tagValidation.Attributes.Add("data-valmsg-replace", "true");
            tagValidation.Attributes.Add("data-valmsg-for", textBoxName);
            tagValidation.InnerHtml = HttpUtility.HtmlEncode(validationText);

            // Build the final output
            const string groupDiv = @"<div class=""control-group{0}{1}"">" +                        // Div class
                    @"{2}" +                                                                        // label
                    @"<div class=""controls""><div class='input-append'>" +                         // Wrap field(s) in input-append to attach append
                        @"{3}" + @"{4}{5}" +                                 // input + button + field validation
                        @"{6}</div></div>" +                                               // field help (blank if not set) + close input-append and "controls" divs
                @"</div>";

            // Here the arguments do follow the template: {2} label, {3} input, {4} button, {5}
            // validation, {6} help, the last three inside the input-append div.
            string resultString = string.Format(groupDiv,
                controlStatus,
                wrapperClassCssClass,
                Label(helper, labelExpression, labelAttribs, isRequired).ToHtmlString(),  // Generate label attributes
                helper.TextBox(textBoxName, textBoxValue, textBoxAttribs).ToHtmlString(),
                tagButton.ToString(TagRenderMode.Normal),
                tagValidation.ToString(TagRenderMode.Normal),
                fieldHelp);
            return MvcHtmlString.Create(resultString);
        }

        public static MvcHtmlString FieldPairTextBoxWithButtonFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> labelExpression, object labelHtmlAttributes, Expression<Func<TModel, TValue>> textBoxExpression, object textBoxHtmlAttributes,
            string buttonText, ButtonType buttonType, Dictionary<string, string> buttonAttributes = null, ControlSize textBoxSize = ControlSize.large, string wrapperClass = "", string helpText = "", string validationText = "",
            ControlGroupStatus status = ControlGroupStatus.None, bool isRequired = false, string iconClass = "", string buttonClass = "")
        {
            // Format class parameters
            string fieldSize = textBoxSize.ToFriendlyString();
            string controlStatus = string.IsNullOrEmpty(status.ToFriendlyString()) ? "" : " " + status.ToFriendlyString();
            string wrapperClassCssClass = string.IsNullOrEmpty(wrapperClass) ? "" : " " + wrapperClass;
            string buttonClasses = !string.IsNullOrEmpty(buttonClass) ? string.Format(" {0}", buttonClass) : "";
            string buttonTypes = buttonType.ToFriendlyString();
            string fieldHelp = "";
            TagBuilder tagIcon = null;
            if (!string.IsNullOrEmpty(iconClass)) { tagIcon = new TagBuilder("i"); tagIcon.AddCssClass(iconClass); }

            //
            // Build attributes collection
            //
            RouteValueDictionary labelAttribs = null;
            if (labelHtmlAttributes != null)
            {
                // Input attributes were specified, use those.
                labelAttribs = new RouteValueDictionary(labelHtmlAttributes);

                // If "Class" keyword is found, append it, otherwise add class set
                if (labelAttribs["Class"] == null) { labelAttribs.Add("Class", "control-label"); }
                else { labelAttribs["Class"] = labelAttribs["Class"].ToString() + " control-label"; } // No default class was specified, append the class we need
            }
            else
            {
                // No attributes were  specified, use set attributes.
                labelAttribs = new RouteValueDictionary() { { "Class", "control-label" } };
            }

            // Apply attributes
            // Because we are building these inside the method, there is no chance here 
            // for type 'object' being handed to this method, so we don't need to use new RouteValueDictionary(object)
            RouteValueDictionary textBoxAttribs = null;
            if (textBoxHtmlAttributes != null)
            {
                // Input attributes were specified, use those.
                textBoxAttribs = new RouteValueDictionary(textBoxHtmlAttributes);

                // If "Class" keyword is found, append it, otherwise add class set
                if (textBoxAttribs["Class"] == null) { textBoxAttribs.Add("Class", fieldSize); }
                else { textBoxAttribs["Class"] = textBoxAttribs["Class"].ToString() + " " + fieldSize; } // No default class was specified, append the class we need

            }
            else
            {
                // No attributes were specified, use set attributes.
                textBoxAttribs = new RouteValueDictionary() { { "Class", fieldSize } };
            }

            // Button
            TagBuilder tagButton = new TagBuilder("button");
            if (tagIcon != null) { tagButton.InnerHtml = tagIcon.ToString(TagRenderMode.Normal) + " "; }
            tagButton.InnerHtml += HttpUtility.HtmlEncode(buttonText);
            tagButton.AddCssClass(string.Format("btn last enable-tooltips{0}", buttonClasses));
            tagButton.Attributes.Add("type", buttonTypes);

            // Dictionary to register arbitrary attributes with the button
            if (buttonAttributes != null) { foreach (var entry in buttonAttributes) { tagButton.Attributes.Add(entry.Key, entry.Value); } }

            // Set help block
            if (!string.IsNullOrEmpty(helpText))
            {
                TagBuilder tagHelp = new TagBuilder("p");
                tagHelp.AddCssClass("help-block");
                tagHelp.InnerHtml = HttpUtility.HtmlEncode(helpText);
                fieldHelp = tagHelp.ToString(TagRenderMode.Normal);
            }

            // Set validation block
            TagBuilder tagValidation = new TagBuilder("span");
            tagValidation.AddCssClass("help-inline field-validation-valid");
            tagValidation.Attributes.Add("data-valmsg-replace", "true");
            var fieldName = TagBuilder.CreateSanitizedId(helper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(ExpressionHelper.GetExpressionText(textBoxExpression)));
            tagValidation.Attributes.Add("data-valmsg-for", fieldName);
            tagValidation.InnerHtml = HttpUtility.HtmlEncode(validationText);

            // Build the final output
            const string groupDiv = @"<div class=""control-group{0}{1}"">" +                        // Div class
                    @"{2}" +                                                                        // label
                    @"<div class=""controls""><div class='input-append'>" +                         // Wrap field(s) in input-append to attach append
                        @"{3}" + @"{4}{5}" +                                 // input + button + field validation
                        @"{6}</div></div>" +                                               // field help (blank if not set) + close input-append and "controls" divs
                @"</div>";

            // Same index layout as FieldPairTextBoxWithButton.
            string resultString = string.Format(groupDiv,
                controlStatus,
                wrapperClassCssClass,
                LabelFor(helper, labelExpression, labelAttribs, isRequired).ToHtmlString(),  // Generate label attributes
                helper.TextBoxFor(textBoxExpression, textBoxAttribs).ToHtmlString(),
                tagButton.ToString(TagRenderMode.Normal),
                tagValidation.ToString(TagRenderMode.Normal),
                fieldHelp);
            return MvcHtmlString.Create(resultString);
        }

        /// <summary>
        /// Text box two buttons
        /// </summary>
        public static MvcHtmlString FieldPairTextBoxWithButtons(this HtmlHelper helper, string labelExpression, object labelHtmlAttributes, string textBoxName, object textBoxValue, object textBoxHtmlAttributes,
             string firstButtonText, ButtonType firstButtonType, string lastButtonText, ButtonType lastButtonType, Dictionary<string, string> firstButtonAttributes = null, string firstButtonClass = "", string firstIconClass = "",
             Dictionary<string, string> lastButtonAttributes = null, string lastButtonClass = "", string lastIconClass = "",
             ControlSize textBoxSize = ControlSize.large, string wrapperClass = "", string helpText = "", string validationText = "", ControlGroupStatus status = ControlGroupStatus.None, bool isRequired = false)
        {
            // Format class parameters
            string fieldSize = textBoxSize.ToFriendlyString();
            string controlStatus = string.IsNullOrEmpty(status.ToFriendlyString()) ? "" : " " + status.ToFriendlyString();
            string wrapperClassCssClass = string.IsNullOrEmpty(wrapperClass) ? "" : " " + wrapperClass;
            // The leading space joins the class onto the "btn " prefix below, e.g. "btn
            // btn-primary". Browsers read repeated spaces in a class list as one separator.
            string firstButtonClasses = !string.IsNullOrEmpty(firstButtonClass) ? string.Format(" {0}", firstButtonClass) : ""; // Prepend a space to the button class
            string lastButtonClasses = !string.IsNullOrEmpty(lastButtonClass) ? string.Format(" {0}", lastButtonClass) : ""; // Prepend a space to the button class
            string firstButtonTypes = firstButtonType.ToFriendlyString();
            string lastButtonTypes = lastButtonType.ToFriendlyString();
            string fieldHelp = "";
            TagBuilder tagFirstIcon = null;
            if (!string.IsNullOrEmpty(firstIconClass)) { tagFirstIcon = new TagBuilder("i"); tagFirstIcon.AddCssClass(firstIconClass); }
            TagBuilder tagLastIcon = null;
            if (!string.IsNullOrEmpty(lastIconClass)) { tagLastIcon = new TagBuilder("i"); tagLastIcon.AddCssClass(lastIconClass); }

            // Build attributes collection
            RouteValueDictionary labelAttribs = null;
            if (labelHtmlAttributes != null)
            {
                // Input attributes were specified, use those.
                labelAttribs = new RouteValueDictionary(labelHtmlAttributes);

                // If "Class" keyword is found, append it, otherwise add class set
                if (labelAttribs["Class"] == null) { labelAttribs.Add("Class", "control-label"); }
                else { labelAttribs["Class"] = labelAttribs["Class"].ToString() + " control-label"; } // No default class was specified, append the class we need

                // This is the ID we need to associate the label with a textbox
                if (labelAttribs["for"] == null) { labelAttribs.Add("for", textBoxName); }
                else { labelAttribs["for"] = textBoxName; }
            }
            else
            {
                // No attributes were  specified, use set attributes.
                labelAttribs = new RouteValueDictionary() { { "Class", "control-label" }, { "for", textBoxName } };
            }

            // Apply attributes
            // Because we are building these inside the method, there is no chance here 
            // for type 'object' being handed to this method, so we don't need to use new RouteValueDictionary(object)
            RouteValueDictionary textBoxAttribs = null;
            if (textBoxHtmlAttributes != null)
            {
                // Input attributes were specified, use those.
                textBoxAttribs = new RouteValueDictionary(textBoxHtmlAttributes);

                // If "Class" keyword is found, append it, otherwise add class set
                if (textBoxAttribs["Class"] == null) { textBoxAttribs.Add("Class", fieldSize); }
                else { textBoxAttribs["Class"] = textBoxAttribs["Class"].ToString() + " " + fieldSize; } // No default class was specified, append the class we need
            }
            else
            {
                // No attributes were specified, use set attributes.
                textBoxAttribs = new RouteValueDictionary() { { "Class", fieldSize } };
            }

            // First button
            TagBuilder tagFirstButton = new TagBuilder("button");
            if (tagFirstIcon != null) { tagFirstButton.InnerHtml = tagFirstIcon.ToString(TagRenderMode.Normal) + " "; }
            tagFirstButton.InnerHtml += HttpUtility.HtmlEncode(firstButtonText);
            tagFirstButton.AddCssClass(string.Format("btn {0}", firstButtonClasses));
            // firstButtonAttributes are added next with Attributes.Add, so they must not repeat
            // "type" or "class".
            tagFirstButton.Attributes.Add("type", firstButtonTypes);
            // Dictionary to register arbitrary attributes with the button
            if (firstButtonAttributes != null) { foreach (var entry in firstButtonAttributes) { tagFirstButton.Attributes.Add(entry.Key, entry.Value); } }

            // Second button
            TagBuilder tagLastButton = new TagBuilder("button");
            if (tagLastIcon != null) { tagLastButton.InnerHtml = tagLastIcon.ToString(TagRenderMode.Normal) + " "; }
            tagLastButton.InnerHtml += HttpUtility.HtmlEncode(lastButtonText);
            tagLastButton.AddCssClass(string.Format("btn last {0}", lastButtonClasses));
            // lastButtonAttributes follow under the same rule: no "type" or "class" key.
            tagLastButton.Attributes.Add("type", lastButtonTypes);
            // Dictionary to register arbitrary attributes with the button
            if (lastButtonAttributes != null) { foreach (var entry in lastButtonAttributes) { tagLastButton.Attributes.Add(entry.Key, entry.Value); } }
            
            // Set help block
            if (!string.IsNullOrEmpty(helpText))
            {
                TagBuilder tagHelp = new TagBuilder("p");
                tagHelp.AddCssClass("help-block");
                tagHelp.InnerHtml = HttpUtility.HtmlEncode(helpText);
                fieldHelp = tagHelp.ToString(TagRenderMode.Normal);
            }

            // Set validation block
            TagBuilder tagValidation = new TagBuilder("span");
            tagValidation.AddCssClass("help-inline field-validation-valid");
            tagValidation.Attributes.Add("data-valmsg-replace", "true");
            tagValidation.Attributes.Add("data-valmsg-for", textBoxName);
            tagValidation.InnerHtml = HttpUtility.HtmlEncode(validationText);

            // Build the final output
            const string groupDiv = @"<div class='control-group{0}{1}'>" +                        // Div class
                    @"{2}" +                                                                        // label
                    @"<div class='controls'><div class='input-append'>" +                         // Wrap field(s) in input-append to attach append
                        @"{3}" + @"{4}{5}{6}" +                                 // input + buttons + field validation
                        @"{7}</div></div>" +                                               // field help (blank if not set) + close input-append and "controls" divs
                @"</div>";

            // The template uses single-quoted attributes. Arguments follow its order: label,
            // input, first button, last button, validation span, help.
            string resultString = string.Format(groupDiv,
                controlStatus,
                wrapperClassCssClass,
                Label(helper, labelExpression, labelAttribs, isRequired).ToHtmlString(),  // Generate label attributes
                helper.TextBox(textBoxName, textBoxValue, textBoxAttribs).ToHtmlString(),
                tagFirstButton.ToString(TagRenderMode.Normal),
                tagLastButton.ToString(TagRenderMode.Normal),
                tagValidation.ToString(TagRenderMode.Normal),
                fieldHelp);
            return MvcHtmlString.Create(resultString);
        }

        public static MvcHtmlString MultiFileUpload(this HtmlHelper html, string NameBase = "FileAttachment", string buttonValue = "Add another Document", int counterStart = 1)
        {
            // NameBase becomes part of a JavaScript function name and a jQuery id selector, so it
            // must be a plain identifier. Inputs are named NameBase plus a number. With
            // counterStart 1 the first is "FileAttachment1", and each click increments the counter
            // before inserting, so later inputs are "FileAttachment2", "FileAttachment3", each
            // placed before the button.
            var value = "<input type=\"file\" id=\"" + NameBase + counterStart + "\" name=\"" + NameBase + counterStart + "\" /><br />" +
                "<input id=\"" + "multi-input-" + NameBase + "\" name=\"" + "multi-input-" + NameBase + "\" type=\"button\" value=\"" + buttonValue + "\" class=\"tmargin-8\" " +
                "onclick=\"" + "addNewFileUpload_" + NameBase + "()\" />" +
                "<script type=\"text/javascript\">var fileUploadCount = " + counterStart + ";" +
                "function " + "addNewFileUpload_" + NameBase + "() {fileUploadCount++;" +
                "$(\"#" + "multi-input-" + NameBase + "\").before(\"<input type='file' id='" + NameBase + "\" + fileUploadCount + \"' name='" + NameBase + "\" + fileUploadCount + \"'/><br />\")}</script>";

            return MvcHtmlString.Create(value);
        }

        public static MvcHtmlString FieldPairMultiInput(this HtmlHelper html, string LabelText, bool isRequired = false, string NameBase = "FileAttachment", string buttonValue = "Add Another", int counterStart = 1)
        {
            // LabelText goes through Label as a model expression. Text that is not a model
            // property is shown by its last dotted part, e.g. "Shift.Start" reads "Start", and the
            // label's for is derived from the same text. The first box is named NameBase +
            // counterStart with the same id. A null value lets TextBox look up ModelState and
            // ViewData under that name. Added boxes continue the numbering as in MultiFileUpload.
            var value = "<div class=\"control-group\">" + Label(html, LabelText, new { @class="control-label" }, isRequired).ToHtmlString() +
                            "<div class=\"controls\"><div class=\"input-append\">" + html.TextBox(NameBase + counterStart, null, new {id= NameBase + counterStart, @class = "input-small timepicker" }).ToHtmlString() +
                            "<button type=\"button\" class=\"btn timepicker_button_trigger\"><i class=\"icon-time icon-black\"></i></button></div>" +
                            "<button id=\"multi-input-" + NameBase + "\" name=\"" + "multi-input-" + NameBase + "\" type=\"button\" class=\"clear btn btn-info\" onclick=\"" + "addNewFileUpload_" + NameBase + "()\">" +
                            "<i class=\"icon-plus icon-white\"></i>" + buttonValue + "</button></div></div>" +
                            "<script type=\"text/javascript\">var fileUploadCount = " + counterStart + ";" +
                            "function " + "addNewFileUpload_" + NameBase + "() {fileUploadCount++;" +
                            "$(\"#" + "multi-input-" + NameBase + "\").before(\"<input type='text' value='' id='" + NameBase + "\" + fileUploadCount + \"' name='" + NameBase + "\" + fileUploadCount + \"' class='timepicker hasTimepicker'><br />\")}</script>";

            return MvcHtmlString.Create(value);
        }

        /// <summary>
        /// Text area container
        /// </summary>
        public static MvcHtmlString FieldPairTextAreaFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> labelExpression, object labelHtmlAttributes, Expression<Func<TModel, TValue>> textAreaExpression, object textAreaHtmlAttributes,
            ControlSize textAreaSize = ControlSize.large, string wrapperClass = "", string helpText = "", string validationText = "", ControlGroupStatus status = ControlGroupStatus.None, bool isDisabled = false, bool isRequired = false)
        {
            // Format class parameters
            string fieldSize = textAreaSize.ToFriendlyString();
            string controlStatus = string.IsNullOrEmpty(status.ToFriendlyString()) ? "" : " " + status.ToFriendlyString();
            string wrapperClassCssClass = string.IsNullOrEmpty(wrapperClass) ? "" : " " + wrapperClass;
            string fieldHelp = "";

            // Apply attributes
            RouteValueDictionary labelAttribs = null;
            if (labelHtmlAttributes != null)
            {
                // Input attributes were specified, use those.
                labelAttribs = new RouteValueDictionary(labelHtmlAttributes);

                // If "Class" keyword is found, append it, otherwise add class set
                if (labelAttribs["Class"] == null) { labelAttribs.Add("Class", "control-label"); }
                else { labelAttribs["Class"] = labelAttribs["Class"].ToString() + " control-label"; } // No default class was specified, append the class we need
            }
            else
            {
                // No attributes were  specified, use set attributes.
                labelAttribs = new RouteValueDictionary() { { "Class", "control-label" } };
            }

            // Apply attributes
            // For the TextAreaFor(), we don't need the attributes as html encoded, but rather as a collection.
            RouteValueDictionary textAreaAttribs = null;
            // The size class goes after any caller class, as in the other field pairs.
            if (textAreaHtmlAttributes != null)
            {
                // Input attributes were specified, use those.
                textAreaAttribs = new RouteValueDictionary(textAreaHtmlAttributes);

                // If "Class" keyword is found, append it, otherwise add class set
                if (textAreaAttribs["Class"] == null) { textAreaAttribs.Add("Class", fieldSize); }
                else { textAreaAttribs["Class"] = textAreaAttribs["Class"].ToString() + " " + fieldSize; } // No default class was specified, append the class we need
                
            }
            else
            {   
                // No attributes were specified, use set attributes.
                textAreaAttribs = new RouteValueDictionary() { { "Class", fieldSize } };
            }

            // If the disabled parameter is passed, add the "disabled="disabled"" to the controll so that text cannot be enter into the control manually by the user
            if (isDisabled) 
            { 
                // Disabled = true turns it off, basically kills the cursor entry into the field
                if (textAreaAttribs["disabled"] == null) { textAreaAttribs.Add("disabled", "disabled"); } 
                // Set the background to White so you can differentiate from other available text area controls
                if (textAreaAttribs["style"] == null) { textAreaAttribs.Add("style", "background-color: #FFFFFF"); }
                else { textAreaAttribs["style"] = textAreaAttribs["style"].ToString() + " background-color: #FFFFFF"; } // A style was specified, append the background we need
            }

            // Set help block
            if (!string.IsNullOrEmpty(helpText))
            {
                TagBuilder tagHelp = new TagBuilder("p");
                tagHelp.AddCssClass("help-block");
                tagHelp.InnerHtml = HttpUtility.HtmlEncode(helpText);
                fieldHelp = tagHelp.ToString(TagRenderMode.Normal);
            }

            // Set validation block
            TagBuilder tagValidation = new TagBuilder("span");
            tagValidation.AddCssClass("help-inline field-validation-valid");
            tagValidation.Attributes.Add("data-valmsg-replace", "true");
            var fieldName = TagBuilder.CreateSanitizedId(helper.ViewContext.ViewData.TemplateInfo.GetFullHtmlFieldName(ExpressionHelper.GetExpressionText(textAreaExpression)));
            tagValidation.Attributes.Add("data-valmsg-for", fieldName);
            tagValidation.InnerHtml = HttpUtility.HtmlEncode(validationText);

            // Build the final output
            const string groupDiv = @"<div class=""control-group{0}{1}"">" +
                    @"{4}" +       // label
                    @"<div class=""controls"">" +
                        @"{2}" + @"{5}" +        // input
                    @"{3}</div>" +           // field help (blank if not set)
                @"</div>";

            // With isDisabled the textarea gets disabled="disabled" unless the caller already set
            // disabled, and the white background is added to any caller style. Browsers do not
            // submit disabled controls, so the field's value is not posted back in that case.
            string resultString = string.Format(groupDiv,
                controlStatus,
                wrapperClassCssClass,
                helper.TextAreaFor(textAreaExpression, textAreaAttribs).ToHtmlString(),
                fieldHelp,
                LabelFor(helper, labelExpression, labelAttribs, isRequired).ToHtmlString(),  // Generate label attributes
                tagValidation.ToString(TagRenderMode.Normal));
            return MvcHtmlString.Create(resultString);
        }

        // Display a file only field pair (label: file name: input type=file)
        public static MvcHtmlString FieldPairFileInput(this HtmlHelper helper, string labelText, string controlId, string controlClass = "", bool isRequired = false, string helpText = "")
        {
            string fileInputClasses = !string.IsNullOrEmpty(controlClass) ? string.Format(" {0}", controlClass) : ""; // Prepend a space to the control class

            // Build the label
            TagBuilder tagLabel = new TagBuilder("label");
            // The label's for, the input's id and its name all use controlId as given, with no
            // sanitizing.
            tagLabel.Attributes.Add("for", controlId);
            tagLabel.AddCssClass("control-label");
            tagLabel.InnerHtml += isRequired ? "<span class='required-field'>*&nbsp;</span>" : "";
            tagLabel.InnerHtml += HttpUtility.HtmlEncode(labelText);

            // Build the input div
            TagBuilder tagControlsDiv = new TagBuilder("div");
            tagControlsDiv.AddCssClass("controls");

            // Build the input field
            TagBuilder tagInput = new TagBuilder("input");
            // The class always starts with input-file: controlClass "span4" gives "input-file
            // span4".
            tagInput.AddCssClass(string.Format("input-file{0}", fileInputClasses));
            tagInput.Attributes.Add("id", controlId);
            tagInput.Attributes.Add("name", controlId);
            tagInput.Attributes.Add("type", "file");

            tagControlsDiv.InnerHtml = tagInput.ToString(TagRenderMode.Normal);

            if (!string.IsNullOrEmpty(helpText))
            {
                TagBuilder tagHelp = new TagBuilder("p");
                tagHelp.AddCssClass("help-block");
                tagHelp.InnerHtml = HttpUtility.HtmlEncode(helpText);
                tagControlsDiv.InnerHtml += tagHelp.ToString(TagRenderMode.Normal);
            }

            TagBuilder tagGroupDiv = new TagBuilder("div");
            tagGroupDiv.AddCssClass("control-group");
            tagGroupDiv.InnerHtml = tagLabel.ToString(TagRenderMode.Normal);
            tagGroupDiv.InnerHtml += tagControlsDiv.ToString(TagRenderMode.Normal);

            return MvcHtmlString.Create(tagGroupDiv.ToString(TagRenderMode.Normal));
        }

        /// <summary>
        /// Display a textarea field only field pair (label: text area) - display and write
        /// </summary>
        public static MvcHtmlString FieldPairTextArea(this HtmlHelper helper, string labelText, string controlId, string controlValue, int rows = 3, ControlSize size = ControlSize.large, string controlClass = "", bool isRequired = false)
        {
            // Prepend a space to the control class
            string textBoxClasses = !string.IsNullOrEmpty(controlClass) ? string.Format(" {0}", controlClass) : "";
            string fieldSize = size.ToFriendlyString();

            // Build the label
            TagBuilder tagLabel = new TagBuilder("label");
            tagLabel.Attributes.Add("for", controlId);
            tagLabel.AddCssClass("control-label");
            tagLabel.InnerHtml += isRequired ? "<span class='required-field'>*&nbsp;</span>" : "";
            tagLabel.InnerHtml += HttpUtility.HtmlEncode(labelText);

            // Build the input div
            TagBuilder tagControlsDiv = new TagBuilder("div");
            tagControlsDiv.AddCssClass("controls");

            // Build the input field
            TagBuilder tagInput = new TagBuilder("textarea");
            tagInput.AddCssClass(string.Format("{0}{1}", fieldSize, textBoxClasses));
            tagInput.Attributes.Add("id", controlId);
            tagInput.Attributes.Add("name", controlId);
            tagInput.Attributes.Add("rows", rows.ToString());
            tagInput.SetInnerText(controlValue);

            tagControlsDiv.InnerHtml = tagInput.ToString(TagRenderMode.Normal);

            TagBuilder tagGroupDiv = new TagBuilder("div");
            tagGroupDiv.AddCssClass("control-group");
            tagGroupDiv.InnerHtml = tagLabel.ToString(TagRenderMode.Normal);
            tagGroupDiv.InnerHtml += tagControlsDiv.ToString(TagRenderMode.Normal);

            return MvcHtmlString.Create(tagGroupDiv.ToString(TagRenderMode.Normal));
        }
        #endregion Field Pairs ------------------------------------------------------------------------------------

        #region Utilities ------------------------------------------------------------------------------------
        /// <summary>
        /// Retrieve DescriptionAttribute for a given property from a model
        /// </summary>
        public static MvcHtmlString DescriptionFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> expression)
        {
            // Get the description attribute of the object passed in via the expression, else just default to the name of the object's property
            object attribute = (expression.Body as MemberExpression).Member.GetCustomAttributes(false).FirstOrDefault(x => x.GetType() == typeof(DescriptionAttribute));
            // The lambda body must itself be a member access such as m => m.Name. Any other body
            // makes the cast above yield null, and the member access then throws
            // NullReferenceException. The attribute is matched by exact type, so a subclass of
            // DescriptionAttribute is not found. Without the attribute the expression text is
            // returned, e.g. "Address.City".
            string description = attribute == null ? ExpressionHelper.GetExpressionText(expression) : ((DescriptionAttribute)attribute).Description;
            return MvcHtmlString.Create(description);
        }

        /// <summary>
        /// Retrieve DisplayNameAttribute for a given property from a model
        /// </summary>
        public static MvcHtmlString DisplayNameFor<TModel, TValue>(this HtmlHelper<TModel> helper, Expression<Func<TModel, TValue>> expression)
        {
            // Get the display name attribute of the object passed in via the expression, else just default to the name of the object's property
            object attribute = (expression.Body as MemberExpression).Member.GetCustomAttributes(false).FirstOrDefault(x => x.GetType() == typeof(DisplayNameAttribute));
            // Same rules as DescriptionFor: a direct member access only, an exact
            // DisplayNameAttribute match, and the expression text as the fallback.
            string displayName = attribute == null ? ExpressionHelper.GetExpressionText(expression) : ((DisplayNameAttribute)attribute).DisplayName;
            return MvcHtmlString.Create(displayName);
        }

        /// <summary>
        /// Renders the date picker script for fields marked with the date-selector class.
        /// </summary>
        /// <returns>The appropriate javascript as string</returns>
        public static string DatePickerEnable(this HtmlHelper helper)
        {
            StringBuilder sb = new StringBuilder();
            // Returns a plain string. Razor encodes string output that is not an IHtmlString, so
            // the caller must write this raw for the script to run. Only elements with the
            // date-selector class that exist when the document is ready are set up.
            sb.AppendLine(@"<script type='text/javascript'>$(document).ready(function() {$('.date-selector').datepicker();});</script>" + "\n");
            return sb.ToString();
        }

        // Helper method to get the application URL
        private static string GetAppUrl(this HtmlHelper helper)
        {
            UrlHelper urlHelper = new UrlHelper(helper.ViewContext.RequestContext);
            string url = urlHelper.Content("~/");
            // At the site root Content returns "/", which maps to "". In a virtual directory the
            // path is returned as is, trailing slash included, e.g. "/fs/".
            if (url == @"/") { return ""; }
            return url;
        }

        /// <summary>
        /// These names are joined into asset URLs, e.g. "/public/css/site.css", and must match the
        /// folder names on disk.
        /// </summary>
        private const string pubDir = "public";
        private const string cssDir = "css";
        private const string imageDir = "images";
        private const string scriptDir = "javascript";
        

        /// <summary>
        /// Session key to suppress layout, shared between masterpage and controller,
        /// used for authentication pages.
        /// </summary>
        public const string SUPPRESS_LAYOUT_SESSION_KEY = "SUPPRESS_LAYOUT";

        /// <summary>
        /// Create a style blade to be added to the masterpage
        /// </summary>
        public static IDisposable BeginStyles(this HtmlHelper helper)
        {
            // The cast requires the helper to belong to a Razor view page. A helper built over any
            // other IViewDataContainer throws InvalidCastException here.
            return new StyleBlock((WebViewPage)helper.ViewDataContainer);
        }

        /// <summary>
        /// Write out all styles masterpage blade, call in masterpage at desired location
        /// </summary>
        public static MvcHtmlString PartialStyles(this HtmlHelper helper)
        {
            // Only blocks already disposed when this runs are written. The layout renders after
            // the view body, so calling this from the layout collects every block the view opened.
            // A block closed after this call in the same request is left out.
            return MvcHtmlString.Create(string.Join(Environment.NewLine, StyleBlock.pageStyles.Select(s => s.ToString())));
        }

        /// <summary>
        /// Captures a section of view output and defers it to the layout. It keeps its own list
        /// under its own Items key, separate from ScriptBlock's.
        /// </summary>
        private class StyleBlock : IDisposable
        {
            private const string StylesKey = "styles";
            private WebViewPage webPageBase;

            public static List<string> pageStyles
            {
                get
                {
                    // The list lives in HttpContext.Items, so it is created on first use in each
                    // request and dropped with that request. Styles gathered for one request never
                    // reach another. This needs HttpContext.Current, so it only works on the
                    // request's own thread.
                    if (System.Web.HttpContext.Current.Items[StylesKey] == null) { System.Web.HttpContext.Current.Items[StylesKey] = new List<string>(); }
                    return (List<string>)System.Web.HttpContext.Current.Items[StylesKey];
                }
            }

            public StyleBlock(WebViewPage webPageBase)
            {
                this.webPageBase = webPageBase;
                // Pushing a fresh StringWriter onto the page's output stack sends everything the
                // view writes inside the using block into this writer instead of the response.
                // Dispose pops it off again, so each block must be disposed exactly once and in
                // nested order. A second Dispose would pop whatever writer sits beneath, which is
                // the page's own.
                this.webPageBase.OutputStack.Push(new StringWriter());
            }

            public void Dispose()
            {
                // The captured markup is stored here, not written, so the block renders nothing
                // where it stands and only appears where PartialStyles is called. Blocks are kept
                // in the order they are disposed, not the order they were opened.
                pageStyles.Add(((StringWriter)this.webPageBase.OutputStack.Pop()).ToString());
            }
        }

        /// <summary>
        /// Create a script blade to be added to the masterpage at the bottom
        /// </summary>
        public static IDisposable BeginScripts(this HtmlHelper helper)
        {
            // Same rules as BeginStyles: the helper must belong to a WebViewPage, and the returned
            // object must be disposed, normally by a using block around the script markup.
            return new ScriptBlock((WebViewPage)helper.ViewDataContainer);
        }

        /// <summary>
        /// Write out all script blades in masterpage at desired location.
        /// </summary>
        public static MvcHtmlString PartialScripts(this HtmlHelper helper)
        {
            // Writes the captured script blocks joined by new lines, in the order they were
            // disposed. Only blocks closed before this call are included, so it belongs near the
            // end of the layout.
            return MvcHtmlString.Create(string.Join(Environment.NewLine, ScriptBlock.pageScripts.Select(s => s.ToString())));
        }

        private class ScriptBlock : IDisposable
        {
            private const string scriptsKey = "scripts";
            private WebViewPage webPageBase;

            public static List<string> pageScripts
            {
                get
                {
                    // Kept under "scripts" in HttpContext.Items, apart from the "styles" list, so
                    // the two collections never mix within a request.
                    if (System.Web.HttpContext.Current.Items[scriptsKey] == null) { System.Web.HttpContext.Current.Items[scriptsKey] = new List<string>(); }
                    return (List<string>)System.Web.HttpContext.Current.Items[scriptsKey];
                }
            }

            public ScriptBlock(WebViewPage webPageBase)
            {
                this.webPageBase = webPageBase;
                // Sends the view's output into this writer until Dispose pops it; the push here
                // and the pop there must stay paired.
                this.webPageBase.OutputStack.Push(new StringWriter());
            }

            public void Dispose()
            {
                // The captured text is queued for PartialScripts instead of being written in
                // place.
                pageScripts.Add(((StringWriter)this.webPageBase.OutputStack.Pop()).ToString());
            }
        }

        /// <summary>
        /// Get location of public directory, must call in View
        /// </summary>
        private static string GetPublicUrl(this HtmlHelper helper)
        {
            UrlHelper urlHelper = new UrlHelper(helper.ViewContext.RequestContext);
            string url = urlHelper.Content("~/");
            // Content("~/") always ends in "/", so "public" is appended directly: "/" gives
            // "/public", and "/fs/" gives "/fs/public".
            return url + pubDir;
        }

        /// <summary>
        /// Script() helper encompasses the header of all normal tags. Include the script and the proper media and end tags.
        /// </summary>
        public static string Script(this HtmlHelper helper, string fileName)
        {
            // The extension check is case-sensitive: "site" becomes "site.js", but "Site.JS"
            // becomes "Site.JS.js". The result is a plain string, so Razor output must be raw for
            // the tag to work.
            if (!fileName.EndsWith(@".js"))
                fileName += @".js";
            var result = string.Format("<script src='{0}/{1}/{2}' ></script>\n",
                GetPublicUrl(helper),
                scriptDir,
                helper.AttributeEncode(fileName));
            return result;
        }

        /// <summary> 
        /// CSS (stylesheet) Call with screen media
        /// </summary>
        public static string CSS(this HtmlHelper helper, string fileName)
        {
            // Defaults the media attribute to "screen".
            return CSS(helper, fileName, "screen");
        }

        /// <summary> 
        /// CSS (stylesheet) Call 
        /// </summary> 
        public static string CSS(this HtmlHelper helper, string fileName, string media)
        {
            // Case-sensitive like Script: "theme" becomes "theme.css", but "theme.CSS" gets a
            // second extension.
            if (!fileName.EndsWith(@".css"))
                fileName += @".css";
            var result = string.Format("<link rel='stylesheet' type='text/css' href='{0}/{1}/{2}'  media='" + media + "'/>\n",
                GetPublicUrl(helper),
                cssDir,
                helper.AttributeEncode(fileName));
            return result;
        }

        /// <summary>
        /// Write an image tag
        /// </summary>
        /// <param name="helper"></param>
        /// <param name="fileName">File name</param>
        /// <returns></returns>
        public static string Image(this HtmlHelper helper, string fileName)
        {
            return Image(helper, fileName, "");
        }

        /// <summary>
        /// Write an image tag
        /// </summary>
        /// <param name="helper"></param>
        /// <param name="fileName">File name</param>
        /// <param name="attributes">Additional attributes, e.g. Alt Text</param>
        /// <returns></returns>
        public static string Image(this HtmlHelper helper, string fileName, string attributes)
        {
            // The file name is joined under the images folder, e.g. "logo.png" becomes
            // "/public/images/logo.png", before being attribute-encoded.
            fileName = string.Format("{0}/{1}/{2}", GetPublicUrl(helper), imageDir, fileName);
            return string.Format("<img src='{0}' {1} />", helper.AttributeEncode(fileName), helper.AttributeEncode(attributes));
        }

        public static string Image(this HtmlHelper helper, string url, string altText, object htmlAttributes)
        {
            TagBuilder tagBuilder = new TagBuilder("image");
            tagBuilder.Attributes.Add("src", url);
            tagBuilder.Attributes.Add("alt", altText);
            tagBuilder.MergeAttributes(new RouteValueDictionary(htmlAttributes));
            return tagBuilder.ToString(TagRenderMode.SelfClosing);
        }


        /// <summary>
        /// Check to see if the FieldServer services are running with a provided error message if not
        /// </summary>
        /// <param name="html">Document markup</param>
        /// <param name="failMessage">Message to show if services are not running</param>
        /// <returns>MvcHtmlString</returns>
        public static MvcHtmlString GetServiceStatus(this HtmlHelper<object> html, string failMessage)
        {
            // The extension is on HtmlHelper<object>, so only views whose model type is object or
            // dynamic can call it. When the services respond the result is empty.
            if (GARRALIA.FieldServer.Web.Classes.ServiceAdmin.ServiceResponding())
                return new MvcHtmlString(string.Empty);
            return new MvcHtmlString(failMessage);
        }

        /// <summary>
        /// Check if the installation has a valid license
        /// </summary>
        /// <param name="html">Document markup</param>
        /// <returns>LicenseStatus</returns>
        public static LicenseStatus? ServerHasValidLicense(this HtmlHelper html)
        {
            return GARRALIA.FieldServer.Web.Classes.ServiceAdmin.HasValidLicense();
        }

        /// <summary>
        /// Is the service is still initializing
        /// </summary>
        public static bool ServiceIsInitializing(this HtmlHelper html) {
            return GARRALIA.FieldServer.Web.Classes.ServiceAdmin.ServiceIsInitializing();
        }

        /// <summary>
        /// Check to see if the current response should suppress the normal layout
        /// </summary>
        public static bool SupressLayout(this HtmlHelper<dynamic> html)
        {
            // && binds tighter than ||, so this is true when either the session holds a boolean
            // true under SUPPRESS_LAYOUT_SESSION_KEY or ViewBag.SuppressLayout equals true. The
            // session value must be a real bool; a string such as "true" fails the is-check and
            // counts as false. An unset ViewBag entry reads as null, and null == true is false, so
            // a missing flag returns false without throwing. Session state must be available for
            // the request. The extension is on HtmlHelper<dynamic>, which is HtmlHelper<object>.
            // Generic classes are not variant, so a view typed to a concrete model has a different
            // helper type and cannot call this.
            if (System.Web.HttpContext.Current.Session[SUPPRESS_LAYOUT_SESSION_KEY] is bool == true && (bool)System.Web.HttpContext.Current.Session[SUPPRESS_LAYOUT_SESSION_KEY] == true || html.ViewContext.Controller.ViewBag.SuppressLayout == true)
                return true;
            return false;
        }

        /// <summary>
        /// Check whether a token for the web settings is in session.
        /// </summary>
        public static bool HasMidaLiaToken(this HtmlHelper<dynamic> html)
        {
            // Reads from the request's session, so session state must be available.
            string token = html.ViewContext.HttpContext.Session.GetMidaLiaToken();
            return !string.IsNullOrEmpty(token);
        }

        /// <summary>
        /// preseve new lines in large display continain blocks
        /// </summary>
        /// <param name="htmlHelper"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static IHtmlString DisplayFormattedData(this HtmlHelper htmlHelper, string data)
        {
            if (string.IsNullOrEmpty(data))
            {
                return MvcHtmlString.Empty;
            }
            
            // Encode first, then insert the tags, so the <br> tags survive while the data itself
            // stays text: "a<b\nc" becomes "a&lt;b<br>c". Swapping the two steps would encode the
            // inserted tags as well. In a "\r\n" pair the \r remains before the <br>, and browsers
            // render it as white space.
            string formattedData = HttpUtility.HtmlEncode(data);
            //Replace LF characters with line break tags for HTML to preserve the new lines in the HTML display.
            formattedData = formattedData.Replace("\n", "<br>");

            // Output as a HTML string so the line break tags are not encoded again.
            return new HtmlString(formattedData);
        }

        /// <summary>
        /// Check state if user needs to be limited to execute a function
        /// </summary>
        public static bool HasPermission(this HtmlHelper htmlHelper, string permissionName)
        {
            // This check runs first. When the services do not respond the answer is false even for
            // an empty permission name, and no client is created.
            if (!GARRALIA.FieldServer.Web.Classes.ServiceAdmin.ServiceResponding())
                return false;

            // Everything after this line runs inside the try, so the finally closes the client on
            // every return path and when a service call throws.
            IUserManagementService userManagementClient = ClientFactory.GetUserManagementClient();

            // The order of the checks matters. An empty or white-space permission name grants
            // access before the token is looked at, so it passes even without a session token. A
            // missing or blank token fails before any service call. The token must pass
            // IsValidToken before TokenUserHasPermission is asked, so a token the service rejects
            // never reaches the permission lookup. The token is read from Session on each step, so
            // session state must be enabled.
            try
            {
                // If no permission was specified, by definition they have it.
                if (string.IsNullOrWhiteSpace(permissionName))
                    return true;

                // If no token exists, the user cannot have the permission.
                if (string.IsNullOrWhiteSpace((string)System.Web.HttpContext.Current.Session[Extensions.TOKEN_SESSION_KEY]))
                    return false;

                // Make sure authorization service is up and running.
                if (!GARRALIA.FieldServer.Web.Classes.ServiceAdmin.ServiceResponding())
                    return false;

                // If the token is not valid, return false.
                if (!userManagementClient.IsValidToken((string)System.Web.HttpContext.Current.Session[Extensions.TOKEN_SESSION_KEY]))
                    return false;

                // Check permission and return results
                return userManagementClient.TokenUserHasPermission((string)System.Web.HttpContext.Current.Session[Extensions.TOKEN_SESSION_KEY], permissionName);
            }
            finally
            {
                // Runs after the return value has been computed, so closing the client cannot
                // change the result.
                ClientFactory.CloseClient(userManagementClient);
            }
        }

        /// <summary>
        /// Will Space Camel Casing
        /// </summary>
        /// <param name="htmlHelper">HTML Helper</param>
        /// <param name="value">Value to Camel Case</param>
        /// <returns>Camel Cased String</returns>
        public static string SpaceCamelCasing(this HtmlHelper htmlHelper, string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return value;
            }

            var result = new StringBuilder();

            foreach (var c in value)
            {
                // Every uppercase letter gets a space before it, the first one included:
                // "WellName" becomes " Well Name". An underscore becomes a single space.
                // char.IsUpper also covers non-ASCII capitals. Null, empty or white-space input is
                // returned unchanged.
                if (char.IsUpper(c))
                    result.Append(" " + c); // XyzXyzXyz --> Xyz Xyz Xyz
                else if (c == '_') // converting to tile case, so _ will be converted to space 
                    result.Append(" ");
                else
                    result.Append(c);
            }

            return result.ToString();
        }

        public static bool UserAuthenticationConfigurationError(this HtmlHelper htmlHelper)
        {
            // A service that does not respond counts as a configuration error. The method returns
            // true, so callers see an error state rather than an all-clear.
            if (!GARRALIA.FieldServer.Web.Classes.ServiceAdmin.ServiceResponding())
                return true;
            var userManagementClient = ClientFactory.GetUserManagementClient();
            try
            {
                // With Windows authentication configured on the web side, the provider name
                // reported by the service must be "Windows" in any letter case; any other name is
                // a mismatch. Only when that test passes does the service's own configuration
                // check decide.
                if (Config.Load().AuthenticationMode == AuthenticationMode.Windows && !"Windows".Equals(userManagementClient.GetProviderName(), StringComparison.OrdinalIgnoreCase))
                    return true; // Windows authentication is enabled, but the service isn't configured for Windows authentication.

                // Negated because this method reports an error: true means the service judged its
                // configuration invalid.
                return !userManagementClient.IsValidConfiguration();
            }
            finally
            {
                // Closed on every path, including the early return for the Windows mismatch.
                ClientFactory.CloseClient(userManagementClient);
            }
        }


        #endregion Utilities -----------------------------------------------------------------------

        #region Enums ------------------------------------------------------------------------------------
        /// <summary>
        /// Nested in HtmlHelpers, so views refer to these enums as HtmlHelpers.ButtonType and so
        /// on. The ButtonType descriptions are the values of the HTML button type attribute.
        /// </summary>
        public enum ButtonType
        {
            [Description("button")]
            Button = 0,
            [Description("submit")]
            Submit = 1,
            [Description("reset")]
            Reset = 2,
        }

        public enum ControlGroupStatus
        {
            /// <summary>
            /// None has an empty description. The field-pair helpers add no status class when
            /// ToFriendlyString returns empty text.
            /// </summary>
            [Description("")]
            None = 0,
            [Description("warning")]
            Warning = 1,
            [Description("error")]
            Error = 2,
            [Description("success")]
            Success = 3,
        }

        /// <summary>
        /// The descriptions are the Bootstrap input-size class names that the field pairs put on
        /// their inputs.
        /// </summary>
        public enum ControlSize
        {
            [Description("input-mini")]
            mini = 0,
            [Description("input-small")]
            small = 1,
            [Description("input-medium")]
            medium = 2,
            [Description("input-large")]
            large = 3,
            [Description("input-xlarge")]
            xlarge = 4,
            [Description("input-xxlarge")]
            xxlarge = 5,
        }
        #endregion
    }
}
