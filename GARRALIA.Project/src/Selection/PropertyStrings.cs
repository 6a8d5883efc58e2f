/*
 * Display labels for filter template properties, used as property names in validation messages.
 * Templates pass literals like "Dropdown Values" directly, so editing a constant here does not
 * change those messages.
 */
using System;

namespace GARRALIA.Project.Selection
{
  public static class PropertyStrings
  {
    public const String FILTER_PLACEHOLDER_NAME = "Filter Placeholder Name";
    public const String PROMPT = "Prompt";
    public const String DATE_TIME_FORMAT_STRING = "Date Format String";
    public const String VALIDATION_ERROR_MESSAGE = "Invalid Value Error Message";
    public const String REGULAR_EXPRESSION = "Regular Expression";
    public const String DROP_DOWN_VALUES = "Dropdown Values";
    public const String MAP_SERVICE_URL = "The URL fo the map services";
    public const String INITIAL_AOI_XMIN = "Initial AOI Left (degrees)";
    public const String INITIAL_AOI_XMAX = "Initial AOI Right (degrees)";
    public const String INITIAL_AOI_YMIN = "Initial AOI Bottom (degrees)";
    public const String INITIAL_AOI_YMAX = "Initial AOI Top (degrees)";
    public const String MAX_AOI_DIMENSION = "Maximum AOI dimension (in degrees)";
  }
}
