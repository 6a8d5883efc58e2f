namespace clm_win32.services.flexnet.EntitlementOrderService {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:com.macrovision:flexnet/operations")]
    public enum ActivatableItemType {
        
        /// <remarks/>
        LINEITEM = 1,
        
        /// <remarks/>
        WEBREGKEY = 0,
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:com.macrovision:flexnet/operations")]
    public enum AttributeDataType {
        
        /// <remarks/>
        LONGTEXT = 5,
        
        /// <remarks/>
        MULTI_VALUED_TEXT = 4,
        
        /// <remarks/>
        DATE = 3,
        
        /// <remarks/>
        NUMBER = 2,
        
        /// <remarks/>
        TEXT = 0,
        
        /// <remarks/>
        BOOLEAN = 1,
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:com.macrovision:flexnet/operations")]
    public enum BulkEntitlementType {
        
        /// <remarks/>
        RENEWAL = 2,
        
        /// <remarks/>
        UPSELL = 1,
        
        /// <remarks/>
        UPGRADE = 0,
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:com.macrovision:flexnet/operations")]
    public enum DurationUnit {
        
        /// <remarks/>
        YEARS = 3,
        
        /// <remarks/>
        MONTHS = 2,
        
        /// <remarks/>
        WEEKS = 1,
        
        /// <remarks/>
        DAYS = 0,
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:com.macrovision:flexnet/operations")]
    public enum LineItemType {
        
        /// <remarks/>
        RENEWAL = 2,
        
        /// <remarks/>
        UPSELL = 1,
        
        /// <remarks/>
        UPGRADE = 0,
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:com.macrovision:flexnet/operations")]
    public enum ProductType {
        
        /// <remarks/>
        MAINTENENACE = 2,
        
        /// <remarks/>
        SUITE = 1,
        
        /// <remarks/>
        LICENSED_PRODUCT = 0,
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:com.macrovision:flexnet/operations")]
    public enum StateChangeEventType {
        
        /// <remarks/>
        EVENT_TRANSFERRED = 3,
        
        /// <remarks/>
        EVENT_STATE_CHANGED = 2,
        
        /// <remarks/>
        EVENT_PROPERTY_CHANGED = 1,
        
        /// <remarks/>
        EVENT_CREATED = 0,
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:com.macrovision:flexnet/operations")]
    public enum StateType {
        
        /// <remarks/>
        TEST = 5,
        
        /// <remarks/>
        OBSOLETE = 4,
        
        /// <remarks/>
        DEPLOYED = 3,
        
        /// <remarks/>
        INACTIVE = 2,
        
        /// <remarks/>
        ACTIVE = 1,
        
        /// <remarks/>
        DRAFT = 0,
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:com.macrovision:flexnet/operations")]
    public enum StatusType {
        
        /// <remarks/>
        PARTIAL_FAILURE = 2,
        
        /// <remarks/>
        FAILURE = 1,
        
        /// <remarks/>
        SUCCESS = 0,
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:com.macrovision:flexnet/operations")]
    public enum VersionDateOptionType {
        
        /// <remarks/>
        DEFINE_VERSION_DATE_LATER = 4,
        
        /// <remarks/>
        DEFINE_VERSION_STARTDATE_LATER = 3,
        
        /// <remarks/>
        USE_ACTIVATION_DATE = 2,
        
        /// <remarks/>
        USE_START_DATE = 1,
        
        /// <remarks/>
        DEFINE_NOW = 0,
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:com.macrovision:flexnet/operations")]
    public enum datedSearchType {
        
        /// <remarks/>
        ON = 2,
        
        /// <remarks/>
        AFTER = 1,
        
        /// <remarks/>
        BEFORE = 0,
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:com.macrovision:flexnet/operations")]
    public enum numberSearchType {
        
        /// <remarks/>
        NOT_EQUALS = 5,
        
        /// <remarks/>
        EQUALS = 4,
        
        /// <remarks/>
        LESS_THAN_EQUALS = 3,
        
        /// <remarks/>
        LESS_THAN = 2,
        
        /// <remarks/>
        GREATER_THAN_EQUALS = 1,
        
        /// <remarks/>
        GREATER_THAN = 0,
    }
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:com.macrovision:flexnet/operations")]
    public enum simpleSearchType {
        
        /// <remarks/>
        EQUALS = 3,
        
        /// <remarks/>
        ENDS_WITH = 2,
        
        /// <remarks/>
        CONTAINS = 1,
        
        /// <remarks/>
        STARTS_WITH = 0,
    }
}
