using System;

namespace BelreLio.DI
{
	/// <summary>
	/// Extends ICloneable. Clone returns object, so callers must cast back to IDTO.
	/// </summary>
	public interface IDTO : ICloneable
	{
		/// <summary>
		/// Gets the DAO.
		/// </summary>
		/// <value>The Dao.</value>
		IDAO DAO { get; }

		/// <summary>
		/// Saves the DTO to the database.
		/// </summary>
		void Save();

		/// <summary>
		/// Loads the DTO from the database. (By Code)
		/// </summary>
		void Load();

		/// <summary>
		/// Refreshes this instance.
		/// </summary>
		void Refresh();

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
	}

	/// <summary>
	/// Offers the same operations as IDTO but does not derive from it. It has no DAO and no Clone,
	/// and its Move methods return ILogicDTO.
	/// </summary>
	public interface ILogicDTO
	{
		void Save();
		void Load();
		void Refresh();

		ILogicDTO MoveFirst();
		ILogicDTO MoveLast();
		ILogicDTO MovePrevious();
		ILogicDTO MoveNext();
	}
}
