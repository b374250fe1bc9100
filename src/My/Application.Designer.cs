namespace IMDSplit.My {
    using Microsoft.VisualBasic.Devices;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Xml.Linq;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;
    using Microsoft.VisualBasic.ApplicationServices;
    using Microsoft.VisualBasic.CompilerServices;
    using Microsoft.VisualBasic;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "10.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class MyApplication : global::Microsoft.VisualBasic.ApplicationServices.ConsoleApplicationBase {
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public MyApplication() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("MyTemplate", "10.0.0.0")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    internal class MyComputer : global::Microsoft.VisualBasic.Devices.Computer {
        [System.Diagnostics.DebuggerHidden()]
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        public MyComputer() {
        }
    }
}

namespace IMDSplit.My {
    using System;
    using System.Diagnostics;
    using System.Runtime.CompilerServices;
    using System.ComponentModel;
    using System.Xml.Linq;
    using System.Collections.Generic;
    
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DebuggerNonUserCode()]
    internal sealed partial class InternalXmlHelper {
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        private InternalXmlHelper() {
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static string get_Value(IEnumerable<XElement> source) {
            foreach (XElement item in source) {
                return item.Value;
            }
            return null;
        }

        public static void set_Value(IEnumerable<XElement> source, string value) {
            foreach (XElement item in source) {
                item.Value = value;
                break;
            }
        }

        public static string get_AttributeValue(IEnumerable<XElement> source, XName name) {
            foreach (XElement item in source) {
                return ((string)item.Attribute(name));
            }
            return null;
        }

        public static void set_AttributeValue(IEnumerable<XElement> source, XName name, string value) {
            foreach (XElement item in source) {
                item.SetAttributeValue(name, value);
                break;
            }
        }

        public static string get_AttributeValue(XElement source, XName name) {
            return ((string)source.Attribute(name));
        }

        public static void set_AttributeValue(XElement source, XName name, string value) {
            source.SetAttributeValue(name, value);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static XAttribute CreateAttribute(XName name, object value) {
            if ((value == null)) {
                return null;
            }
            return new XAttribute(name, value);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static XAttribute CreateNamespaceAttribute(XName name, XNamespace ns) {
            XAttribute attr = new XAttribute(name, ns.NamespaceName);
            attr.AddAnnotation(ns);
            return attr;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static object RemoveNamespaceAttributes(string[] inScopePrefixes, XNamespace[] inScopeNs, List<XAttribute> attributes, object obj) {
            if ((obj != null)) {
                XElement elem = obj as XElement;
                if ((elem != null)) {
                    return RemoveNamespaceAttributes(inScopePrefixes, inScopeNs, attributes, elem);
                }
                System.Collections.IEnumerable e = obj as System.Collections.IEnumerable;
                if ((e != null)) {
                    return RemoveNamespaceAttributes(inScopePrefixes, inScopeNs, attributes, e);
                }
            }
            return obj;
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static XElement RemoveNamespaceAttributes(string[] inScopePrefixes, XNamespace[] inScopeNs, List<XAttribute> attributes, XElement e) {
            if ((e != null)) {
                XAttribute a = e.FirstAttribute;
                while ((a != null)) {
                    XAttribute nextAttr = a.NextAttribute;
                    if (a.IsNamespaceDeclaration) {
                        XNamespace ns = a.Annotation<XNamespace>();
                        string localName = a.Name.LocalName;
                        if ((ns != null)) {
                            if (((inScopePrefixes != null) 
                                        && (inScopeNs != null))) {
                                int i = 0;
                                int length = (inScopePrefixes.Length - 1);
                                while ((i <= length)) {
                                    string prefix = inScopePrefixes[i];
                                    XNamespace inScope = inScopeNs[i];
                                    if (localName.Equals(prefix)) {
                                        if ((ns == inScope)) {
                                            a.Remove();
                                        }
                                        a = null;
                                        break;
                                    }
                                    i = (i + 1);
                                }
                            }
                            if ((a != null)) {
                                if ((attributes != null)) {
                                    int i = 0;
                                    int length = (attributes.Count - 1);
                                    while ((i <= length)) {
                                        XAttribute attribute = attributes[i];
                                        string name = attribute.Name.LocalName;
                                        XNamespace inScope = attribute.Annotation<XNamespace>();
                                        if ((inScope != null)) {
                                            if (localName.Equals(name)) {
                                                if ((ns == inScope)) {
                                                    a.Remove();
                                                }
                                                a = null;
                                                break;
                                            }
                                        }
                                        i = (i + 1);
                                    }
                                }
                                if ((a != null)) {
                                    a.Remove();
                                    attributes.Add(a);
                                }
                            }
                        }
                    }
                    a = nextAttr;
                }
            }
            return e;
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerNonUserCode()]
        private sealed class RemoveNamespaceAttributesClosure {
            
            private readonly string[] m_inScopePrefixes;
            
            private readonly XNamespace[] m_inScopeNs;
            
            private readonly List<XAttribute> m_attributes;
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal RemoveNamespaceAttributesClosure(string[] inScopePrefixes, XNamespace[] inScopeNs, List<XAttribute> attributes) {
                this.m_inScopePrefixes = inScopePrefixes;
                this.m_inScopeNs = inScopeNs;
                this.m_attributes = attributes;
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal XElement ProcessXElement(XElement elem) {
                return RemoveNamespaceAttributes(this.m_inScopePrefixes, this.m_inScopeNs, this.m_attributes, elem);
            }
            
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal object ProcessObject(object obj) {
                XElement elem = obj as XElement;
                if ((elem != null)) {
                    return RemoveNamespaceAttributes(this.m_inScopePrefixes, this.m_inScopeNs, this.m_attributes, elem);
                }
                return obj;
            }
        }
    }
}
