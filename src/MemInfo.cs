/*
 * Holds a user name and full name as public fields, both set to empty, and creates its own data
 * context on construction.
 */
using System;
using System.Web;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using Telerik.Web.UI;
using VOfficeProject;

/// <summary>
/// Summary description for clsInfo
/// </summary>
public class MemInfo
{
    DataClassesDataContext db;
    public String UserName = "";
    public String FullName = "";
    public MemInfo()
    {
        db = new DataClassesDataContext();
    }
}
