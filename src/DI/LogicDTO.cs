/*
 * Gives logic-layer objects a generic base that mirrors their state into a data-layer DTO by
 * reflection. Properties marked with Map are copied onto the DTO property of the mapped name
 * before a save and copied back after a save or load; subclasses first write their identity into
 * the DTO through SetDbID. Load reads only once until Refresh clears the flag. The Move methods
 * ask the DTO to navigate and wrap the record it returns in a new instance of the concrete class.
 * Subclasses record changed property names through PropertyHasChanged.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using BelreLio.Messaging;

namespace BelreLio.DI
{
    /// <summary>
    /// Base Class that is to use for a LogicDTO, implies IDAO adn IDTO
    /// </summary>
    public abstract class LogicDTO<Dto> : ILogicDTO where Dto : IDTO
    {
        /// <summary>
        /// Set by Load and cleared only by Refresh; Save leaves it unchanged.
        /// </summary>
        private bool loaded;
        /// <summary>
        /// The concrete type's property list, filled by whichever of MapItFrom or MapItTo runs
        /// first and then reused.
        /// </summary>
        private PropertyInfo[] propertyInfos = null;
        /// <summary>
        /// The DTO that Save, Load and DataDTO work through; created on first need.
        /// </summary>
        private Dto dto = default(Dto);

        private List<string> changedProperties = new List<string>();

        protected abstract void SetDbID(Dto dto);

        protected abstract void SetDbID(Dto dto, string id);

        public abstract string CodeViewOptimized { get; set; }

        /// <summary>
        /// Every read writes the identity and all mapped values into the DTO first, so the returned
        /// DTO matches this object's current state.
        /// </summary>
        public Dto DataDTO
        {
            get
            {
                if (dto == null) dto = Activator.CreateInstance<Dto>();
                SetDbID(dto);
                MapItTo(dto);
                return dto;
            }
        }

        /// instance methods
        public LogicDTO(Dto dto)
        {
            // Only reads from the given DTO; the dto field stays unset, so a later Save or Load
            // works on a newly created DTO.
            MapItFrom(dto);
        }

        public LogicDTO(string id)
        {
            if (dto == null) dto = Activator.CreateInstance<Dto>();
            // Puts the id into a new DTO and copies its properties back; no Load or Refresh runs
            // here.
            SetDbID(dto, id);
            MapItFrom(dto);
        }

        public LogicDTO()
        { }
        #region IDAO member methods

        public virtual void Save()
        {
            if (dto == null) dto = Activator.CreateInstance<Dto>();
            SetDbID(dto);
            MapItTo(dto);
            dto.Save();
            // Copies back after the save, so any value the DTO's Save changes also shows up on
            // this object.
            MapItFrom(dto);
        }

        public virtual void Load()
        {
            // A second Load does nothing until Refresh clears the flag.
            if (loaded == true) return;
            if (dto == null) dto = Activator.CreateInstance<Dto>();
            SetDbID(dto);
            // The DTO's own Load does nothing once it has a row; its Refresh reads the row again.
            dto.Refresh();
            MapItFrom(dto);
            loaded = true;
        }

        public virtual void Refresh()
        {
            loaded = false;
            Load();
        }
        #endregion

        #region Track Property Change
        public void ResetChangedPropertyStates()
        {
            changedProperties.Clear();
        }

        public List<string> GetChangedProperties()
        {
            // Returns the list field itself, so changes made by the caller affect the tracked
            // state.
            return changedProperties;
        }

        protected void PropertyHasChanged(string dataPortpertyName)
        {
            // A name is stored only once, in the order of its first change.
            if (!changedProperties.Exists(delegate(string s) { return s == dataPortpertyName; }))
            {
                changedProperties.Add(dataPortpertyName);
            }
        }

        #endregion

        #region IDTO member methods

        public ILogicDTO MoveFirst()
        {
            // DataDTO pushes the current values into the DTO before it moves.
            IDTO dto1 = DataDTO.MoveFirst();
            // Needs the concrete class to have a public constructor that takes the returned DTO;
            // without one, Activator throws.
            return (ILogicDTO)Activator.CreateInstance(this.GetType(), dto1);
        }

        public ILogicDTO MoveLast()
        {
            IDTO dto1 = DataDTO.MoveLast();
            return (ILogicDTO)Activator.CreateInstance(this.GetType(), dto1);
        }

        public ILogicDTO MovePrevious()
        {
            IDTO dto1 = DataDTO.MovePrevious();
            return (ILogicDTO)Activator.CreateInstance(this.GetType(), dto1);
        }

        public ILogicDTO MoveNext()
        {
            IDTO dto1 = DataDTO.MoveNext();
            return (ILogicDTO)Activator.CreateInstance(this.GetType(), dto1);
        }
        #endregion//IDTO

        #region HelperMethods

        private void MapItFrom(Dto dto)
        {
            if (propertyInfos == null)
            {
                Type dtoType = this.GetType();
                // NonPublic is included, so private and protected properties that carry Map are
                // mapped too.
                propertyInfos = dtoType.GetProperties(System.Reflection.BindingFlags.Instance | BindingFlags.FlattenHierarchy | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            }
            Type dto_Type = dto.GetType();
            foreach (PropertyInfo p in propertyInfos)
            {
                string mapName = GetIsToMapAndMappingName(p);
                if (mapName != null)
                {
                    try
                    {
                        if (p.CanWrite)
                        {
                            // If the DTO has no property of that name, GetProperty returns null
                            // and the call throws, which surfaces as a MapingException.
                            object value = dto_Type.GetProperty(mapName).GetValue(dto, null);
                            p.SetValue(this, value, null);
                        }
                        else
                        {
                            Debug.WriteMessage("property cant be written: " + p.Name,
                                               Debug.DebugLevel.Debug);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new MapingException("could not map Property " + p.Name + ": " + ex.Message);
                    }
                }

            }
        }

        private void MapItTo(Dto dto)
        {
            if (propertyInfos == null)
            {
                Type dtoType = this.GetType();
                propertyInfos = dtoType.GetProperties(System.Reflection.BindingFlags.Instance | BindingFlags.FlattenHierarchy | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            }

            Type dto_Type = dto.GetType();

            foreach (PropertyInfo p in propertyInfos)
            {
                string mapName = GetIsToMapAndMappingName(p);
                if (mapName != null)
                {
                    try
                    {
                        // Unlike MapItFrom, this checks whether the DTO side can be written.
                        if (dto_Type.GetProperty(mapName).CanWrite)
                        {
                            object value = p.GetValue(this, null);
                            dto_Type.GetProperty(mapName).SetValue(dto, value, null);
                        }
                        else
                        {
                            Debug.WriteMessage("property cant be written: " + mapName, Debug.DebugLevel.Debug);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new MapingException("could not map Property " + p.Name + ": " + ex.Message);
                    }
                }

            }
        }

        private string GetIsToMapAndMappingName(PropertyInfo p)
        {
            string mappingname = "";

            object[] attr = Attribute.GetCustomAttributes(p, typeof(Map), true);
            if (attr.Length == 0) return null;
            // Only the first Map attribute counts. [Map] on Code maps to "Code", and
            // [Map("DBIdent")] maps to "DBIdent".
            mappingname = ((Map)attr[0]).MappingName;
            if (mappingname == "") return p.Name;
            return mappingname;

        }

        #endregion
    }

    public class MapingException : Exception
    {
        public MapingException(string message)
            : base(message)
        {
        }
    }

}
