/*
 * Loads and saves device configuration through a string argument.
 */
namespace ALRINOR.Zeno
{
    internal interface ISurveyDeviceConfiguration
	{
		void Load(string ConfigData);

		void Save(string ConfigData);
	}
}
