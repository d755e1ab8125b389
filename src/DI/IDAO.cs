using System;
using System.Collections.Generic;

namespace BelreLio.DI
{
	/// <summary>
	/// Pairs with IDTO: each DTO exposes its DAO, and Save, Load and the four Move methods exist on
	/// both. Callers can therefore work through either object.
	/// </summary>
	public interface IDAO
	{
		/// <summary>
		/// Gets or sets the DTO.
		/// DTO can also be NULL if the dao is in List mode.
		/// </summary>
		/// <value>The DTO.</value>
		IDTO DTO { get; set; }

		/// <summary>
		/// Checks if the Table of the Object exists.
		/// </summary>
		/// <returns></returns>
		bool TableExists();

		/// <summary>
		/// Creates this table.
		/// </summary>
		void CreateTable();

		/// <summary>
		/// Removes this table.
		/// </summary>
		void RemoveTable();

		/// <summary>
		/// Saves the DTO to the database.
		/// </summary>
		void Save();

		/// <summary>
		/// Loads the DTO from the database. (By Code)
		/// </summary>
		void Load();

		/// <summary>
		/// Moves to first record and returns it as a DTO.
		/// </summary>
		/// <returns></returns>
		IDTO MoveFirst();

		/// <summary>
		/// Moves to last record and returns it as a DTO.
		/// </summary>
		/// <returns></returns>
		IDTO MoveLast();

		/// <summary>
		/// Moves to previous record and returns it as a DTO.
		/// </summary>
		/// <returns></returns>
		IDTO MovePrevious();

		/// <summary>
		/// Moves to next record and returns it as a DTO.
		/// </summary>
		/// <returns></returns>
		IDTO MoveNext();

		/// <summary>
		/// Gets the By where clause.
		/// </summary>
		/// <param name="whereString">The where string.</param>
		/// <returns></returns>
		List<IDTO> GetByWhereClause(string whereString);

		/// <summary>
		/// Searches the specified fields to search.
		/// </summary>
		/// <param name="fieldsToSearch">The fields to search.</param>
		/// <returns></returns>
		List<IDTO> Search(string[] fieldsToSearch);

		/// <summary>
		/// Searches the specified fields to search.
		/// </summary>
		/// <param name="fieldsToSearch">The fields to search.</param>
		/// <returns></returns>
		List<IDTO> Search(List<string> fieldsToSearch);

	}

}
