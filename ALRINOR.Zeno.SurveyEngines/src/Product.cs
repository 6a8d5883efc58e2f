/*
 * Holds a fixed table of product names, versions and release dates, built once by the static
 * constructor and looked up by product type. Each version string gets the executing assembly's
 * build and revision numbers appended, so every entry that Info returns carries them in its
 * Version.
 */
using System;
using System.Reflection;

namespace ALRINOR.Zeno
{
    internal class Product
    {
        private String       m_strName;
        private String       m_strVersion;
        private DateTime     m_dtReleaseDate;

        private Product( string strName, string strVersion, DateTime dtReleaseDate)
        {
            m_strName = strName;
            m_strVersion = strVersion;
            m_dtReleaseDate = dtReleaseDate;
        }

        public String Name
        {
            get
            {
                return m_strName;
            }
        }

        public String Version
        {
            get
            {
                return m_strVersion;
            }
        }

        public DateTime ReleaseDate
        {
            get 
            {
                return m_dtReleaseDate;
            }
        }

        static Product()
        {
            m_Info = new Product[] 
            {
                // Store timestamp of the base version here for easy update
                new Product(   "Zeno Field"
                             , "3.2"
                             , new DateTime(2014, 1, 24)
                           )
                , new Product(   "Zeno Connect"
                               , "2.1"
                               , new DateTime(2014, 1, 24)
                             )
            };

            // View workspace build number as version extension                
            Version version = Assembly.GetExecutingAssembly().GetName().Version;
            for (int i = 0; i < m_Info.Length; ++i)
            {
                m_Info[i].m_strVersion += String.Format(".{0}.{1}", version.Build, version.Revision);
            }
        }

        /// <summary>
        /// Enum values map one-based onto the table: value 1 returns the first entry and 2 the
        /// second, while any other value throws IndexOutOfRangeException.
        /// </summary>
        public static Product Info(ProductType eAppType)
        {
            return m_Info[(int)eAppType - 1];
        }

        private static Product[] m_Info;
    }
}
