namespace clm_win32.services.flexnet.LicenseService {
    
    
    /// <remarks/>
    [System.SerializableAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.42")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="urn:com.macrovision:flexnet/operations")]
    public enum FulfillmentSourceType {
        
        /// <remarks/>
        APPLICATION = 1,
        
        /// <remarks/>
        ONLINE = 0,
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
    public enum SupportLicenseType {
        
        /// <remarks/>
        UPSELL = 9,
        
        /// <remarks/>
        UPGRADE = 8,
        
        /// <remarks/>
        RENEW = 12,
        
        /// <remarks/>
        REINSTALL = 11,
        
        /// <remarks/>
        REGENERATE = 10,
        
        /// <remarks/>
        TRANSFER = 7,
        
        /// <remarks/>
        PUBLISHER_ERROR = 6,
        
        /// <remarks/>
        EMERGENCY = 5,
        
        /// <remarks/>
        STOPGAP = 4,
        
        /// <remarks/>
        REPAIR = 3,
        
        /// <remarks/>
        RETURN = 2,
        
        /// <remarks/>
        REHOST = 1,
        
        /// <remarks/>
        MASTER = 0,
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
