// Stand-in of the framework's data layer (Dot.StreamObject): entities mapped by AttributeMapping,
// criteria and query rows over a SQLite file through Mono.Data.Sqlite.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Reflection;
using Ixlelin.Framework.Util;
using Mono.Data.Sqlite;

namespace Dot.StreamObject
{
	/// <summary>
	/// Maps a property to a table column; a query's mappings also name the grid column (Name).
	/// </summary>
	[AttributeUsage(AttributeTargets.Property)]
	public class AttributeMapping : Attribute
	{
		private string _Name = "";
		private string _TableName = "";
		private string _ColumnName = "";

		public string Name { get { return _Name == "" ? _ColumnName : _Name; } set { _Name = value; } }
		public string TableName { get { return _TableName; } set { _TableName = value; } }
		public string ColumnName { get { return _ColumnName; } set { _ColumnName = value; } }
	}

	/// <summary>
	/// Base of every entity; Verified is set when the entity was read from or saved to its table.
	/// </summary>
	public class EntityObject
	{
		private bool _Verified = false;
		private string _DbName = "";

		public bool Verified { get { return _Verified; } set { _Verified = value; } }
		public string DbName { get { return _DbName; } set { _DbName = value; } }
	}

	/// <summary>
	/// Terms of a WHERE clause: its own terms are ANDed, its sub-conditions ORed together as one term.
	/// A column unknown to the entity, or empty, adds nothing.
	/// </summary>
	public class Condition
	{
		private Type _Type;
		private List<object> _Values;
		private List<string> _Terms = new List<string>();
		private List<Condition> _Conditions = new List<Condition>();

		internal Condition(Type objType, List<object> objValues)
		{
			_Type = objType;
			_Values = objValues;
		}

		public void Equals(string cColumn, string cValue) { AddTerm(cColumn, "{0} = {1}", cValue); }
		public void GreaterThan(string cColumn, string cValue) { AddTerm(cColumn, "{0} > {1}", cValue); }
		public void LessThan(string cColumn, string cValue) { AddTerm(cColumn, "{0} < {1}", cValue); }
		/// <summary>The column contains cText.</summary>
		public void Expression(string cColumn, string cText) { AddTerm(cColumn, "instr({0}, {1}) > 0", cText); }

		public Condition NewCondition()
		{
			Condition objCondition = new Condition(_Type, _Values);
			_Conditions.Add(objCondition);
			return objCondition;
		}

		private void AddTerm(string cColumn, string cFormat, string cValue)
		{
			cColumn = StreamContext.Column(_Type, cColumn);
			if (cColumn == "")
			{
				return;
			}
			_Values.Add(cValue);
			_Terms.Add(string.Format(cFormat, cColumn, "@p" + (_Values.Count - 1)));
		}

		internal string Make()
		{
			List<string> objTerms = new List<string>(_Terms);
			List<string> objOrs = new List<string>();
			foreach (Condition objCondition in _Conditions)
			{
				string cSub = objCondition.Make();
				if (cSub != "") objOrs.Add("(" + cSub + ")");
			}
			if (objOrs.Count > 0) objTerms.Add("(" + string.Join(" OR ", objOrs.ToArray()) + ")");
			return string.Join(" AND ", objTerms.ToArray());
		}
	}

	/// <summary>
	/// A SELECT of one entity type: its condition, order and Top (0: no limit).
	/// </summary>
	public class CriteriaRetrieve
	{
		private Type _Type;
		private int _Top = 0;
		private List<object> _Values = new List<object>();
		private Condition _Condition;
		private List<string> _OrderBy = new List<string>();

		public CriteriaRetrieve(Type objType)
		{
			_Type = objType;
			_Condition = new Condition(objType, _Values);
		}

		public Type EntityType { get { return _Type; } }
		public int Top { get { return _Top; } set { _Top = value; } }
		internal List<object> Values { get { return _Values; } }

		public Condition NewCondition() { return _Condition; }

		public void OrderBy(string cColumn, bool bAsc)
		{
			cColumn = StreamContext.Column(_Type, cColumn);
			if (cColumn != "") _OrderBy.Add(cColumn + (bAsc ? " ASC" : " DESC"));
		}

		internal string Make()
		{
			string cWhere = _Condition.Make();
			return "SELECT * FROM [" + StreamContext.Table(_Type) + "]"
				+ (cWhere == "" ? "" : " WHERE " + cWhere)
				+ (_OrderBy.Count == 0 ? "" : " ORDER BY " + string.Join(", ", _OrderBy.ToArray()))
				+ (_Top > 0 ? " LIMIT " + _Top : "");
		}
	}

	/// <summary>
	/// Rows of CommandText, read with the parameters the StreamContext carries (ZZQLite.Make sets them).
	/// </summary>
	public class QueryRows
	{
		private StreamContext _Trans;
		private string _CommandText = "";
		private int _Top = 0;
		private DataTable _Rows = new DataTable();
		private int _Row = 0;

		public QueryRows(StreamContext objTrans)
		{
			_Trans = objTrans;
		}

		public string CommandText { get { return _CommandText; } set { _CommandText = value; } }
		/// <summary>Rows read at most; 0: all.</summary>
		public int Top { get { return _Top; } set { _Top = value; } }

		public void Open()
		{
			_Rows = _Trans.Query(_CommandText, _Trans.Parameters);
			_Row = 0;
		}

		public bool EOF { get { return _Row >= _Rows.Rows.Count || (_Top > 0 && _Row >= _Top); } }
		public object this[int i] { get { return _Rows.Rows[_Row][i]; } }
		public void MoveNext() { _Row++; }
		public void Close() { _Rows = new DataTable(); }
	}

	/// <summary>
	/// A SQLite file. Writeable: one transaction on one connection; Commit commits and begins the next,
	/// Close undoes what was not committed. Not writeable: each command on its own connection.
	/// </summary>
	public class StreamContext
	{
		private const string DATE_FORMAT = "yyyy-MM-dd HH:mm:ss";
		private string _DbName;
		private SqliteConnection _Connection;
		private SqliteTransaction _Transaction;
		private List<object> _Parameters = new List<object>();

		public StreamContext(string cDbName)
		{
			_DbName = cDbName;
		}

		public string DbName { get { return _DbName; } }
		/// <summary>Values of the last statement ZZQLite made, for QueryRows.</summary>
		public List<object> Parameters { get { return _Parameters; } set { _Parameters = value; } }

		public bool Writeable
		{
			get { return _Transaction != null; }
			set
			{
				if (value && _Transaction == null)
				{
					_Connection = new SqliteConnection("Data Source=" + _DbName);
					_Connection.Open();
					_Transaction = _Connection.BeginTransaction();
				}
			}
		}

		public void Commit()
		{
			_Transaction.Commit();
			_Transaction = _Connection.BeginTransaction();
		}

		public void RollBack()
		{
			_Transaction.Rollback();
			_Transaction = _Connection.BeginTransaction();
		}

		public void Close()
		{
			if (_Transaction == null)
			{
				return;
			}
			_Transaction.Rollback();
			_Transaction = null;
			_Connection.Close();
		}

		/// <summary>Runs cSQL, its values bound as @p0, @p1...; returns the rows it reads.</summary>
		public DataTable Query(string cSQL, IList<object> objValues)
		{
			SqliteConnection objConnection = _Connection;
			if (_Transaction == null)
			{
				objConnection = new SqliteConnection("Data Source=" + _DbName);
				objConnection.Open();
			}
			try
			{
				using (SqliteCommand objCommand = objConnection.CreateCommand())
				{
					objCommand.CommandText = cSQL;
					objCommand.Transaction = _Transaction;
					for (int i = 0; i < objValues.Count; i++)
					{
						objCommand.Parameters.Add(new SqliteParameter("@p" + i, objValues[i] ?? DBNull.Value));
					}
					DataTable objTable = new DataTable();
					using (SqliteDataReader objReader = objCommand.ExecuteReader())
					{
						for (int i = 0; i < objReader.FieldCount; i++)
						{
							objTable.Columns.Add(objReader.GetName(i), typeof(object));
						}
						while (objReader.Read())
						{
							object[] objRow = new object[objReader.FieldCount];
							objReader.GetValues(objRow);
							objTable.Rows.Add(objRow);
						}
					}
					return objTable;
				}
			}
			finally
			{
				if (_Transaction == null) objConnection.Close();
			}
		}

		/// <summary>The rows of cSQL as text, NULL as "".</summary>
		public List<VContexts> Rows(string cSQL, params object[] objValues)
		{
			List<VContexts> objRows = new List<VContexts>();
			foreach (DataRow objRow in Query(cSQL, objValues).Rows)
			{
				VContexts objContexts = new VContexts();
				foreach (DataColumn objColumn in objRow.Table.Columns)
				{
					objContexts[objColumn.ColumnName] = Convert.ToString(objRow[objColumn], CultureInfo.InvariantCulture);
				}
				objRows.Add(objContexts);
			}
			return objRows;
		}

		public List<T> RetrieveEntitys<T>(CriteriaRetrieve objCriteria) where T : EntityObject, new()
		{
			List<T> objEntitys = new List<T>();
			foreach (DataRow objRow in Query(objCriteria.Make(), objCriteria.Values).Rows)
			{
				T objEntity = new T();
				Fill(objEntity, objRow);
				objEntitys.Add(objEntity);
			}
			return objEntitys;
		}

		/// <summary>The first row of the criteria, or null.</summary>
		public EntityObject RetrieveEntity(CriteriaRetrieve objCriteria)
		{
			DataTable objTable = Query(objCriteria.Make(), objCriteria.Values);
			if (objTable.Rows.Count == 0)
			{
				return null;
			}
			EntityObject objEntity = (EntityObject)Activator.CreateInstance(objCriteria.EntityType);
			Fill(objEntity, objTable.Rows[0]);
			return objEntity;
		}

		/// <summary>Reads the entity by its table's primary key; Verified tells whether it was found.</summary>
		public void RetrieveEntity(EntityObject objEntity)
		{
			List<object> objValues = new List<object>();
			DataTable objTable = Query("SELECT * FROM [" + Table(objEntity.GetType()) + "] WHERE " + KeyWhere(objEntity, objValues), objValues);
			objEntity.Verified = false;
			if (objTable.Rows.Count > 0) Fill(objEntity, objTable.Rows[0]);
		}

		/// <summary>UPDATE by key when the entity is Verified, else INSERT.</summary>
		public void SaveChanges(EntityObject objEntity)
		{
			List<string> objColumns = new List<string>();
			List<object> objValues = new List<object>();
			foreach (KeyValuePair<PropertyInfo, AttributeMapping> objMap in Mappings(objEntity.GetType()))
			{
				objColumns.Add("[" + objMap.Value.ColumnName + "]");
				objValues.Add(ToDb(objMap.Key.GetValue(objEntity, null)));
			}
			string cTable = "[" + Table(objEntity.GetType()) + "]";
			string cSQL;
			if (objEntity.Verified)
			{
				List<string> objSets = new List<string>();
				for (int i = 0; i < objColumns.Count; i++) objSets.Add(objColumns[i] + " = @p" + i);
				cSQL = "UPDATE " + cTable + " SET " + string.Join(", ", objSets.ToArray()) + " WHERE " + KeyWhere(objEntity, objValues);
			}
			else
			{
				List<string> objNames = new List<string>();
				for (int i = 0; i < objColumns.Count; i++) objNames.Add("@p" + i);
				cSQL = "INSERT INTO " + cTable + " (" + string.Join(", ", objColumns.ToArray()) + ") VALUES (" + string.Join(", ", objNames.ToArray()) + ")";
			}
			Query(cSQL, objValues);
			objEntity.Verified = true;
		}

		public void DeleteEntity(EntityObject objEntity)
		{
			List<object> objValues = new List<object>();
			Query("DELETE FROM [" + Table(objEntity.GetType()) + "] WHERE " + KeyWhere(objEntity, objValues), objValues);
			objEntity.Verified = false;
		}

		/// <summary>"key = @pN AND ..." over the table's primary key, its values added to objValues.</summary>
		private string KeyWhere(EntityObject objEntity, List<object> objValues)
		{
			List<string> objTerms = new List<string>();
			foreach (VContexts objKey in Rows("SELECT name FROM pragma_table_info(@p0) WHERE pk > 0 ORDER BY pk", Table(objEntity.GetType())))
			{
				foreach (KeyValuePair<PropertyInfo, AttributeMapping> objMap in Mappings(objEntity.GetType()))
				{
					if (objMap.Value.ColumnName != objKey["name"]) continue;
					objValues.Add(ToDb(objMap.Key.GetValue(objEntity, null)));
					objTerms.Add("[" + objMap.Value.ColumnName + "] = @p" + (objValues.Count - 1));
				}
			}
			return string.Join(" AND ", objTerms.ToArray());
		}

		private static void Fill(EntityObject objEntity, DataRow objRow)
		{
			foreach (KeyValuePair<PropertyInfo, AttributeMapping> objMap in Mappings(objEntity.GetType()))
			{
				if (!objRow.Table.Columns.Contains(objMap.Value.ColumnName)) continue;
				string cValue = Convert.ToString(objRow[objMap.Value.ColumnName], CultureInfo.InvariantCulture);
				Type objType = objMap.Key.PropertyType;
				object objValue = cValue;
				if (objType == typeof(bool)) objValue = cValue == "1";
				else if (objType == typeof(int)) objValue = cValue == "" ? 0 : int.Parse(cValue, CultureInfo.InvariantCulture);
				else if (objType == typeof(DateTime)) objValue = cValue == "" ? DateTime.MinValue : DateTime.ParseExact(cValue, DATE_FORMAT, CultureInfo.InvariantCulture);
				objMap.Key.SetValue(objEntity, objValue, null);
			}
			objEntity.Verified = true;
		}

		private static object ToDb(object objValue)
		{
			if (objValue is bool) return (bool)objValue ? 1 : 0;
			if (objValue is DateTime) return (DateTime)objValue == DateTime.MinValue ? null : ((DateTime)objValue).ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
			return objValue;
		}

		private static List<KeyValuePair<PropertyInfo, AttributeMapping>> Mappings(Type objType)
		{
			List<KeyValuePair<PropertyInfo, AttributeMapping>> objMaps = new List<KeyValuePair<PropertyInfo, AttributeMapping>>();
			foreach (PropertyInfo objProperty in objType.GetProperties())
			{
				foreach (AttributeMapping objMapping in objProperty.GetCustomAttributes(typeof(AttributeMapping), true))
				{
					objMaps.Add(new KeyValuePair<PropertyInfo, AttributeMapping>(objProperty, objMapping));
				}
			}
			return objMaps;
		}

		internal static string Table(Type objType)
		{
			return Mappings(objType)[0].Value.TableName;
		}

		/// <summary>"[COLUMN]" for a mapped column of the type, named with or without its table; else "".</summary>
		internal static string Column(Type objType, string cName)
		{
			foreach (KeyValuePair<PropertyInfo, AttributeMapping> objMap in Mappings(objType))
			{
				if (cName == objMap.Value.ColumnName || cName == objMap.Value.TableName + "." + objMap.Value.ColumnName)
				{
					return "[" + objMap.Value.ColumnName + "]";
				}
			}
			return "";
		}
	}
}
