/*
 * Declares storing records of type T, plus a Flush operation.
 */
namespace ALRINOR.Zeno.Data
{
	internal interface IDataStorageWriter<T>
	{
		void Flush();

		void Store(T DataRecord);
	}
}
