using System;
using System.Data;
using AlteVik;
using DBManager;

namespace CL_Works_Pro
{
	/// <summary>
	/// Direct nutrition facts of one PLU (one row of TbDtNutriFact), read from the Excel import.
	/// </summary>
	public class DirectNutriDTO
	{
		public int deptNo;
		public int pluNo;

		public string description;
		public string servingSizeText;
		public string servingPer;

		public uint nutriUnit;
		public uint servingSize;
		public uint baseSize;
		public uint calories;
		public uint caloriesFat;
		public uint totalFat;
		public uint saturatedFat;
		public uint transFat;
		public uint cholesterole;
		public uint sodium;
		public uint carbohydrate;
		public uint dietaryFibers;
		public uint sugars;
		public uint addedSugars;
		public uint protein;
		public uint calcium;
		public uint iron;
		public uint salt;
		public uint vitaminD;
		public uint potassium;

		public DirectNutriDTO(int nDeptNo, int nPluNo)
		{
			deptNo = nDeptNo;
			pluNo = nPluNo;
		}
	}

	/// <summary>
	/// Writes direct nutrition rows (TbDtNutriFact) of the main database: a query is prepared
	/// (SetDeleteQuery: all rows; SetInsertQuery: one DTO) and run by ExecuteQuery.
	/// </summary>
	public class DBHandlerForNutri
	{
		/// <summary>
		/// One table name serves both the DELETE text and the DataTable handed to ExcuteCmd.
		/// </summary>
		private const string TABLE_NAME = "TbDtNutriFact";

		/// <summary>
		/// Only one pending operation at a time: either the query text or the insert table is set,
		/// and the other is null.
		/// </summary>
		private string m_strQuery = null;
		private DataTable m_dtInsert = null;

		/// <summary>
		/// Checks that the main database opens.
		/// </summary>
		public bool DBOpen()
		{
			CDBManager dbManager = new CDBManager();
			int nDBID;
			if (!Open(dbManager, out nDBID))
				return false;
			dbManager.CloseDB(nDBID);
			return true;
		}

		public void SetDeleteQuery()
		{
			// The insert table must be dropped, because ExecuteQuery runs the table whenever it is
			// non-null and would repeat the last insert instead of deleting.
			m_dtInsert = null;
			m_strQuery = "DELETE FROM " + TABLE_NAME;
		}

		public void SetInsertQuery(DirectNutriDTO dto)
		{
			// Cleared so that a leftover DELETE text can't stand in for this insert.
			m_strQuery = null;
			m_dtInsert = new DataTable(TABLE_NAME);
			// Column order must match the value order in Rows.Add below: 25 names, 25 values.
			string[] arrColumns = { "DeptNo", "PluNo", "Description", "ServSizeText", "ServPer", "NutriUnit", "ServSize", "BaseSize",
				"Calories", "CaloriesFat", "TotalFat", "SaturatedFat", "TransFat", "Cholesterole", "Sodium", "Carbohydrate",
				"DietaryFibers", "Sugars", "AddedSugars", "Protein", "Calcium", "Iron", "Salt", "VitaminD", "Potassium" };
			foreach (string strColumn in arrColumns)
			{
				// Columns typed object take the int, string and uint values as they are.
				m_dtInsert.Columns.Add(strColumn, typeof(object));
			}
			m_dtInsert.Rows.Add(dto.deptNo, dto.pluNo, dto.description, dto.servingSizeText, dto.servingPer, dto.nutriUnit,
				dto.servingSize, dto.baseSize, dto.calories, dto.caloriesFat, dto.totalFat, dto.saturatedFat, dto.transFat,
				dto.cholesterole, dto.sodium, dto.carbohydrate, dto.dietaryFibers, dto.sugars, dto.addedSugars, dto.protein,
				dto.calcium, dto.iron, dto.salt, dto.vitaminD, dto.potassium);
		}

		/// <summary>
		/// Runs the prepared query; returns 1 on success.
		/// </summary>
		public int ExecuteQuery()
		{
			CDBManager dbManager = new CDBManager();
			int nDBID;
			if (!Open(dbManager, out nDBID))
				return 0;
			// The finally closes the database on both the insert and the query path, also when the
			// command throws.
			try
			{
				if (m_dtInsert != null)
					return dbManager.ExcuteCmd(nDBID, TABLE_NAME, m_dtInsert);
				return dbManager.ExcuteCmdByQuery(nDBID, m_strQuery);
			}
			finally
			{
				dbManager.CloseDB(nDBID);
			}
		}

		private static bool Open(CDBManager dbManager, out int nDBID)
		{
			// OpenDB reports success as 1. Any other result counts as failure, and ExecuteQuery
			// then returns 0.
			return dbManager.OpenDB((byte)AppDatabase.GetMainDBConnectionType(), (byte)AppDatabase.GetMainDatabaseType(),
				AppDatabase.AppDBConnectInfo(), out nDBID) == 1;
		}
	}
}
