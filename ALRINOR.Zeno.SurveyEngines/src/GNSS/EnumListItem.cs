namespace ALRINOR.Zeno.GNSS
{
    /// <summary>
    /// Generic class for combo boxes that contain a collection of enum values
    /// </summary>
    struct EnumListItem
    {
        /// <summary>
        /// Being a struct, an item read back from a list is a copy. Setting its properties leaves
        /// the stored item unchanged.
        /// </summary>
        private int m_nEnumValue;
        private string m_strName;

        public EnumListItem(int nEnumValue, string strName)
        {
            m_nEnumValue = nEnumValue;
            m_strName = strName;
        }

        /// <summary>
        /// Returns or sets the value
        /// </summary>
        public int BaseValue
        {
            get
            {
                return m_nEnumValue;
            }
            set
            {
                m_nEnumValue = value;
            }
        }

        /// <summary>
        /// Returns or sets the name
        /// </summary>
        public string Name
        {
            get
            {
                return m_strName;
            }
            set
            {
                m_strName = value;
            }
        }

        /// <summary>
        /// Overrides the ToString method and returns the value of
        /// the ListItem as string
        /// </summary>
        /// <returns>value of the string object</returns>
        public override string ToString()
        {
            // Combo boxes display this text. It is the name, not BaseValue.
            return m_strName;
        }


        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            if (obj is EnumListItem == false)
            {
                return false;
            }

            EnumListItem otherItem = (EnumListItem)obj;
            // Both value and name must match. The string comparison is ordinal and case-sensitive,
            // and two null names count as equal.
            if ((this.BaseValue == otherItem.BaseValue) && (this.Name == otherItem.Name))
            {
                return true;
            }

            return false;
        }
    }
}
