// Stands in for the header classes of the EdXML 1.0.2 library (namespace EdXML102.Header): the
// fields of an exchanged document that the code fills, reads, and keeps as JSON in its tables.
using System;
using System.Collections.Generic;

namespace EdXML102.Header
{
    public class Organization
    {
        public string OrganId { get; set; }
        public string OrganizationInCharge { get; set; }
        public string OrganName { get; set; }
        public string OrganAdd { get; set; }
        public string Email { get; set; }
        public string Telephone { get; set; }
        public string Fax { get; set; }
        public string Website { get; set; }
    }

    public class From : Organization
    {
    }

    public class To : Organization
    {
    }

    public class Code
    {
        public string Number { get; set; }
        public string Notation { get; set; }
    }

    public class Promulgation
    {
        public string Place { get; set; }
        public DateTime Date { get; set; }
    }

    public class Document
    {
        public string Type { get; set; }
        public string Name { get; set; }
    }

    public class Subject
    {
        public string Value { get; set; }
    }

    public class Content
    {
        public string Value { get; set; }
    }

    public class SignerInfo
    {
        public string FullName { get; set; }
        public string Position { get; set; }
    }

    public class DueDate
    {
        public DateTime Value { get; set; }
    }

    public class ToPlaces
    {
        public string[] Places { get; set; }
    }

    public class OtherInfo
    {
        public int Priority { get; set; }
        public string SphereOfPromulgation { get; set; }
        public string TyperNotation { get; set; }
        public int PromulgationAmount { get; set; }
        public int PageAmount { get; set; }
        public string[] Appendixes { get; set; }
    }

    public class TraceHeader
    {
        public string OrganId { get; set; }
        public DateTime Timestampvalue { get; set; }
    }

    public class TraceHeaderList
    {
        public List<TraceHeader> TraceHeader { get; set; } = new List<TraceHeader>();
    }

    public class StaffInfo
    {
        public string Department { get; set; }
        public string Staff { get; set; }
        public string Mobile { get; set; }
        public string Email { get; set; }
    }

    public class Bussiness
    {
        public int BussinessDocType { get; set; }
        public string BussinessDocReason { get; set; }
        public bool Paper { get; set; }
        public StaffInfo StaffInfo { get; set; }

        public Bussiness WithBussinessDocType(int type)
        {
            BussinessDocType = type;
            return this;
        }

        public Bussiness WithBussinessDocReason(string reason)
        {
            BussinessDocReason = reason;
            return this;
        }

        public Bussiness WithPaper(bool paper)
        {
            Paper = paper;
            return this;
        }

        public Bussiness WithStaffInfo(StaffInfo staffInfo)
        {
            StaffInfo = staffInfo;
            return this;
        }
    }

    public class ResponseFor
    {
        public string OrganId { get; set; }
        public string Code { get; set; }
        public DateTime PromulgationDate { get; set; }
        public string DocumentId { get; set; }
    }

    public class ReplacementInfo
    {
        public string DocumentId { get; set; }
        public string[] OrganIdList { get; set; }
    }

    public class ReplacementInfoList
    {
        public List<ReplacementInfo> ReplacementInfo { get; set; } = new List<ReplacementInfo>();
    }

    public class DocumentId
    {
        public string Value { get; set; }
    }
}
