/*
 * Defines serializable wrapper classes that pair a value with a name, a type or an unlock flag, so
 * game data can be stored as objects. Generic templates declare the fields, and concrete
 * subclasses fix their type arguments: GInt holds an int, and GUSBObject holds an unlock type, a
 * name and an unlocked flag. Every nested class is marked Serializable, which BinaryFormatter in
 * SerializeWithBinary requires.
 */
using UnityEngine;
using System;


namespace Bravotec.Generics
{
	/// <summary>
	/// Serves only as an enclosing scope, so its types are referenced as GeneralData.GInt and so
	/// on.
	/// </summary>
	public class GeneralData
    {
       #region TEMPLATE_CLASS
        /// <summary>
        /// Generic class for Storage
        /// </summary>
        [Serializable]
        public class TemplateClass<T>
        {
            public T _data;
        }

        /// <summary>
        /// Field order here is name then type, while the three-argument version below puts type
        /// first.
        /// </summary>
        [Serializable]
        public class TemplateClass<T, C>
        {
            public T _name;
            public C _type;
        }

        /// <summary>
        /// Generic class for Storage
        /// </summary>
        [Serializable]
        public class TemplateClass<T,C,Q>
        {
            public T _type;
            public C _name;
            public Q _isUnlocked;
        }

        /// <summary>
        /// Pairs an unlock key with its value: GUTUObject maps an UnlockType to an
        /// UnlockableObject, and GSEUObject maps a string to an UnlockState.
        /// </summary>
        [Serializable]
        public class TemplateObject<T,C>
        {
            public T unlockedType;
            public C unlockedObject; 
        }

        [Serializable]
        public class TemplateUnlockObject<T,C,D>
        {
            public T uName;
            public C uState;
        }
        #endregion

        #region VALUES
        /// <summary>
        /// Clase generica String
        /// </summary>
        [Serializable]
        public class GString : TemplateClass<string>
        {

        }

        /// <summary>
        /// Clase generica Int
        /// </summary>
        [Serializable]
        public class GInt : TemplateClass<int>
        {

        }
	
        /// <summary>
        /// Clase generica Float
        /// </summary>
        [Serializable]
        public class GFloat : TemplateClass<float>
        {

        }
	
        /// <summary>
        /// Clase generica Bool
        /// </summary>
        [Serializable]
        public class GBool : TemplateClass<bool>
        {

        }

        /// <summary>
        /// Clase generica Vector2D
        /// </summary>
        [Serializable]
        public class GVector2D : TemplateClass<Vector2>
        {

        }
	
        /// <summary>
        /// Clase generica Vector3D
        /// </summary>
        [Serializable]
        public class GVector3D : TemplateClass<Vector3>
        {

        }
	
        /// <summary>
        /// Clase generica ArrayString
        /// </summary>
        [Serializable]
        public class GArrayString : TemplateClass<string[]>
        {
            
        }

        /// <summary>
        /// Clase para guardar Enumeradores
        /// </summary>
        [Serializable]
        public class GUnlockableEnum : TemplateClass<UnlockType>
        {
            
        }

        [Serializable]
        public class GSSound : TemplateClass<string, string>
        {

        }

        /// <summary>
        /// Holds one entry's unlock type, name and unlocked flag.
        /// </summary>
        [Serializable]
        public class GUSBObject : TemplateClass<UnlockType, string, bool>
        {
            /// <summary>
            /// A new entry starts as type None, with an empty name and locked, rather than relying
            /// on default field values.
            /// </summary>
            public GUSBObject()
            {
                _type = UnlockType.None;
                _name = string.Empty;
                _isUnlocked = false;
            }
        }
        #endregion


        #region STORAGE_CLASS
        [Serializable]
        public class GUTUObject  : TemplateObject<UnlockType,UnlockableObject>
    {
    }

        [Serializable]
        public class GSEUObject : TemplateObject<string, UnlockState>
        {

        }

	#endregion
	}
}
