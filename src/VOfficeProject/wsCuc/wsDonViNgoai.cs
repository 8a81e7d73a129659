#pragma warning disable 1591
// Client of the document exchange hub (web service wsDonViNgoai), with the methods and types its callers use.

namespace VOfficeProject.wsCuc {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.8.3761.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Web.Services.WebServiceBindingAttribute(Name="wsDonViNgoaiSoap", Namespace="http://fensatro.com.vn/")]
    public partial class wsDonViNgoai : System.Web.Services.Protocols.SoapHttpClientProtocol {
        
        private AuthHeader authHeaderValueField;
        
        /// <remarks/>
        public wsDonViNgoai() {
            this.Url = global::VOfficeProject.Properties.Settings.Default.VOfficeProject_wsCuc_wsDonViNgoai;
        }
        
        public AuthHeader AuthHeaderValue {
            get {
                return this.authHeaderValueField;
            }
            set {
                this.authHeaderValueField = value;
            }
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/Login", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool Login() {
            object[] results = this.Invoke("Login", new object[0]);
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/LT_getVBDenLst", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public clsLienThongDen[] LT_getVBDenLst(string keySearch) {
            object[] results = this.Invoke("LT_getVBDenLst", new object[] {
                        keySearch});
            return ((clsLienThongDen[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/LT_getVBDenDetail", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public tblLienThongVBDen LT_getVBDenDetail(string docId) {
            object[] results = this.Invoke("LT_getVBDenDetail", new object[] {
                        docId});
            return ((tblLienThongVBDen)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/LT_getVBDenFilesByDocId", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public tblLienThongVBDenfile[] LT_getVBDenFilesByDocId(string docId) {
            object[] results = this.Invoke("LT_getVBDenFilesByDocId", new object[] {
                        docId});
            return ((tblLienThongVBDenfile[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/LT_getNoiNhanByMaDinhDanh", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public tblAgency[] LT_getNoiNhanByMaDinhDanh(string maDinhDanh) {
            object[] results = this.Invoke("LT_getNoiNhanByMaDinhDanh", new object[] {
                        maDinhDanh});
            return ((tblAgency[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/LT_getNoiNhanByText_Take10", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public tblAgency[] LT_getNoiNhanByText_Take10(string text) {
            object[] results = this.Invoke("LT_getNoiNhanByText_Take10", new object[] {
                        text});
            return ((tblAgency[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/LT_CapNhatTrangThaiVBDen", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool LT_CapNhatTrangThaiVBDen(string docId, string description, string department, string staff, string mobile, string email, string statusCode, string statusName, string updatedBy) {
            object[] results = this.Invoke("LT_CapNhatTrangThaiVBDen", new object[] {
                        docId,
                        description,
                        department,
                        staff,
                        mobile,
                        email,
                        statusCode,
                        statusName,
                        updatedBy});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/LT_getVBDiLst", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public clsLienThongDi[] LT_getVBDiLst(string keySearch) {
            object[] results = this.Invoke("LT_getVBDiLst", new object[] {
                        keySearch});
            return ((clsLienThongDi[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/LT_getVBDiDetail", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public tblLienThongVBDi LT_getVBDiDetail(string docId) {
            object[] results = this.Invoke("LT_getVBDiDetail", new object[] {
                        docId});
            return ((tblLienThongVBDi)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/LT_getVBDiFilesByDocId", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public tblLienThongVBDifile[] LT_getVBDiFilesByDocId(string docId) {
            object[] results = this.Invoke("LT_getVBDiFilesByDocId", new object[] {
                        docId});
            return ((tblLienThongVBDifile[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/LT_getVBDiLst_Take10", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public tblLienThongVBDi[] LT_getVBDiLst_Take10(string text) {
            object[] results = this.Invoke("LT_getVBDiLst_Take10", new object[] {
                        text});
            return ((tblLienThongVBDi[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/LT_getVBDiDetailByDocumentId", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public tblLienThongVBDi LT_getVBDiDetailByDocumentId(string documentId) {
            object[] results = this.Invoke("LT_getVBDiDetailByDocumentId", new object[] {
                        documentId});
            return ((tblLienThongVBDi)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/LT_YeuCauLayLaiVBDi", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool LT_YeuCauLayLaiVBDi(string docId, string description, string department, string staff, string mobile, string email, string toOrganId, string maDinhDanh, string updatedBy) {
            object[] results = this.Invoke("LT_YeuCauLayLaiVBDi", new object[] {
                        docId,
                        description,
                        department,
                        staff,
                        mobile,
                        email,
                        toOrganId,
                        maDinhDanh,
                        updatedBy});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/LT_getReceiveStatus", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public clsLienThongLogs[] LT_getReceiveStatus(string statusCode) {
            object[] results = this.Invoke("LT_getReceiveStatus", new object[] {
                        statusCode});
            return ((clsLienThongLogs[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/LT_SendEdoc", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public bool LT_SendEdoc(bool isSend, string fileName, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] content) {
            object[] results = this.Invoke("LT_SendEdoc", new object[] {
                        isSend,
                        fileName,
                        content});
            return ((bool)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/getVBDenTuNgaoi", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public clsVBDen[] getVBDenTuNgaoi(string key) {
            object[] results = this.Invoke("getVBDenTuNgaoi", new object[] {
                        key});
            return ((clsVBDen[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/getVBDenTuNgaoiDetail", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VanBanDen_garlero getVBDenTuNgaoiDetail(int id) {
            object[] results = this.Invoke("getVBDenTuNgaoiDetail", new object[] {
                        id});
            return ((VanBanDen_garlero)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/getVBDenTuNgaoiFileList", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VanBanDennqtfile[] getVBDenTuNgaoiFileList(int id) {
            object[] results = this.Invoke("getVBDenTuNgaoiFileList", new object[] {
                        id});
            return ((VanBanDennqtfile[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/getVBDinhKem", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VanBanDennqtfile[] getVBDinhKem(uint id) {
            object[] results = this.Invoke("getVBDinhKem", new object[] {
                        id});
            return ((VanBanDennqtfile[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/deleteVBDinhKem", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void deleteVBDinhKem(int fileId, uint id) {
            this.Invoke("deleteVBDinhKem", new object[] {
                        fileId,
                        id});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/VBDenTuNgoai_ChoYKien", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void VBDenTuNgoai_ChoYKien(int id, string trangThai, string yKien, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] file1, string fileName1, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] file2, string fileName2, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] file3, string fileName3) {
            this.Invoke("VBDenTuNgoai_ChoYKien", new object[] {
                        id,
                        trangThai,
                        yKien,
                        file1,
                        fileName1,
                        file2,
                        fileName2,
                        file3,
                        fileName3});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/VBDenTuNgoai_CheckFavorite", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void VBDenTuNgoai_CheckFavorite(int id) {
            this.Invoke("VBDenTuNgoai_CheckFavorite", new object[] {
                        id});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/getVBDenTuCuc", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public clsVBDi[] getVBDenTuCuc(string key) {
            object[] results = this.Invoke("getVBDenTuCuc", new object[] {
                        key});
            return ((clsVBDi[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/getVBDenTuCucDetail", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VanBanDi_garlero getVBDenTuCucDetail(int id) {
            object[] results = this.Invoke("getVBDenTuCucDetail", new object[] {
                        id});
            return ((VanBanDi_garlero)(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/getVBDenTuCucFileList", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public VanBanDinqtfile[] getVBDenTuCucFileList(int id) {
            object[] results = this.Invoke("getVBDenTuCucFileList", new object[] {
                        id});
            return ((VanBanDinqtfile[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/VBDenTuCuc_ChoYKien", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void VBDenTuCuc_ChoYKien(int id, string trangThai, string yKien, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] file1, string fileName1, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] file2, string fileName2, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] file3, string fileName3) {
            this.Invoke("VBDenTuCuc_ChoYKien", new object[] {
                        id,
                        trangThai,
                        yKien,
                        file1,
                        fileName1,
                        file2,
                        fileName2,
                        file3,
                        fileName3});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/VBDenTuCuc_CheckFavorite", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void VBDenTuCuc_CheckFavorite(int id) {
            this.Invoke("VBDenTuCuc_CheckFavorite", new object[] {
                        id});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/getVBDonViGui", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public clsVBDen[] getVBDonViGui(string key) {
            object[] results = this.Invoke("getVBDonViGui", new object[] {
                        key});
            return ((clsVBDen[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/getVBDonViGui_TraLai", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public clsVBDen[] getVBDonViGui_TraLai(string key) {
            object[] results = this.Invoke("getVBDonViGui_TraLai", new object[] {
                        key});
            return ((clsVBDen[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/saveDV_guiVB", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void saveDV_guiVB(VanBanDen_garlero vb, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] file1, string fileName1, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] file2, string fileName2, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] file3, string fileName3) {
            this.Invoke("saveDV_guiVB", new object[] {
                        vb,
                        file1,
                        fileName1,
                        file2,
                        fileName2,
                        file3,
                        fileName3});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/UpdateDV_guiVB", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void UpdateDV_guiVB(VanBanDen_garlero vb, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] file1, string fileName1, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] file2, string fileName2, [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary")] byte[] file3, string fileName3) {
            this.Invoke("UpdateDV_guiVB", new object[] {
                        vb,
                        file1,
                        fileName1,
                        file2,
                        fileName2,
                        file3,
                        fileName3});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/DeleteDV_guiVB", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public void DeleteDV_guiVB(int id) {
            this.Invoke("DeleteDV_guiVB", new object[] {
                        id});
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/getDMCoQuanGuiVB", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DMCoQuanGuiVB[] getDMCoQuanGuiVB() {
            object[] results = this.Invoke("getDMCoQuanGuiVB", new object[0]);
            return ((DMCoQuanGuiVB[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/getDMLoaiVB", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DMLoaiVB[] getDMLoaiVB() {
            object[] results = this.Invoke("getDMLoaiVB", new object[0]);
            return ((DMLoaiVB[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/getDMDoKhan", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DMDoKhan[] getDMDoKhan() {
            object[] results = this.Invoke("getDMDoKhan", new object[0]);
            return ((DMDoKhan[])(results[0]));
        }
        
        /// <remarks/>
        [System.Web.Services.Protocols.SoapHeaderAttribute("AuthHeaderValue")]
        [System.Web.Services.Protocols.SoapDocumentMethodAttribute("http://fensatro.com.vn/getDMDoMat", RequestNamespace="http://fensatro.com.vn/", ResponseNamespace="http://fensatro.com.vn/", Use=System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle=System.Web.Services.Protocols.SoapParameterStyle.Wrapped)]
        public DMDoMat[] getDMDoMat() {
            object[] results = this.Invoke("getDMDoMat", new object[0]);
            return ((DMDoMat[])(results[0]));
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.8.3761.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://fensatro.com.vn/")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://fensatro.com.vn/", IsNullable=false)]
    public partial class AuthHeader : System.Web.Services.Protocols.SoapHeader {
        
        private string usernameField;
        
        private string passwordField;
        
        public string Username {
            get {
                return this.usernameField;
            }
            set {
                this.usernameField = value;
            }
        }
        
        public string Password {
            get {
                return this.passwordField;
            }
            set {
                this.passwordField = value;
            }
        }
    }
}

#pragma warning restore 1591
