/*
 * Read-only, name-indexed view over databases, with exact-name and CP-name lookups. Find returns a
 * filtered collection. Mutation is kept to the internal interface, so only this assembly can add
 * or remove entries.
 */
using System.Collections;
using System.Collections.Generic;
using GARRALIA.DataInterchange.Base;

namespace GARRALIA.DataInterchange
{
	public interface IDatabaseCollection : IEnumerable<Database>
	{
		Database this[string name] { get; }

		Database this[int index] { get; }

		bool Contains(string databaseName);

		bool ContainsCP(string cpDatabaseName);

		bool Contains(Database database);

		IDatabaseCollection Find(string cpDatabaseName);

		int Count { get; }
	}

    /// <summary>
    /// Internal extension adding Add and Remove by name to the public read-only view.
    /// </summary>
    internal interface IDatabaseCollectionInternal : IDatabaseCollection, IEnumerable<Database>
    {
        void Add(Database database);
        void Remove(string name);
    }
}
