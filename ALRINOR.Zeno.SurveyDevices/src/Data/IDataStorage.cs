/*
 * Declares a named storage that can be opened, checked for existence and closed.
 */
namespace ALRINOR.Zeno.Data
{
	internal interface IDataStorage
	{
		string Name
		{
			get;
		}

		bool IsOpen();

		void Open(string Name);

		bool Exists(string Name);

		void Close();
	}
}
