/*
 * Read-only table collection indexed by name or position, with exact-name and CP-name lookups.
 * NumTablesToTransfer counts the tables selected for transfer, which can be fewer than Count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GARRALIA.DataInterchange.Base;
using GARRALIA.Util;

namespace GARRALIA.DataInterchange
{
	public interface ITableCollection : IEnumerable<ITable>
	{
		ITable this[string Name] { get; }

		ITable this[int Index] { get; }

		bool Contains(ITable table);

		bool Contains(string tableName);

        bool ContainsCP(string cpTableName);

        ITableCollection Find(string cpName);

        ITable FindFirst(string cpName);

        string[] Names();

        string[] CPNames();

        int NumTablesToTransfer { get; }

        int Count { get; }
    }
}
