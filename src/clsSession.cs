/*
 * Tracks signed-in users through rows of the tblSessions table, and looks up a user's groups and
 * roles through the UsersGroups and RolesGroups link tables. Every method uses the one data
 * context created in the constructor, and each write method submits its own changes straight away.
 * UpdateSess needs a matching row to exist, and IsExitSess checks for one with the same filter.
 * DeleteLostSess removes rows that have been idle for longer than sesstime minutes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data.SqlClient;
using System.Data;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Text.RegularExpressions;
using Telerik.Web.UI;
using VOfficeProject;
using Group = VOfficeProject.Group;

/// <summary>
/// Summary description for clsSession
/// </summary>

public class clsSession
{
   
   /// <summary>
   /// Created once per instance and shared by every query and SubmitChanges call below.
   /// </summary>
   DataClassesDataContext db;
    public  int totalOnline;
    public User getUserByName(string uName)
    {
        // Returns null when no Account matches, and the two lookups below do not check for this
        // before reading uInfo.Id.
        return db.Users.FirstOrDefault(o => o.Account.Equals(uName)); 
    }
    public List<Group> getGroupsByUserName(string uName)
    {
        // An unknown name makes uInfo null, so reading uInfo.Id throws when Count runs the query
        // inside this try. That error, and any database error, produces an empty list.
        try
        {
            //Lấy UserInfo theo UserName
            User uInfo = getUserByName(uName);
            //Lấy danh sách UserGroup theo User
            var userGroupList = db.UsersGroups.Where(o => o.UserId == uInfo.Id);
            //Join UserGroup và Group
            var groupList = db.Groups.Join(userGroupList, g => g.Id, ug => ug.GroupId, (g, ug) => g);
            //Convert về List
            if (groupList != null && groupList.Count() > 0)
            {
                // The join yields one Group per matching UsersGroups row, so a duplicated
                // membership row repeats that group.
                return groupList.ToList();
            }
            else
            {
                return new List<Group>();
            }
        }
        catch (Exception ex)
        {
            return new List<Group>();
        }
        
    }
    public List<Role> getRolesByUserName(string uName)
    {
        //Lấy UserInfo theo UserName
        User uInfo = getUserByName(uName);
        //Lấy danh sách UserGroup theo User
        var userGroupList = db.UsersGroups.Where(o => o.UserId == uInfo.Id);
        //Join UserGroup và Group
        var groupList = db.Groups.Join(userGroupList, g => g.Id, ug => ug.GroupId, (g, ug) => g);
        // Roles reach the user through RolesGroups, and there is no Distinct. A role linked to two
        // of the user's groups, say G1 and G2, is therefore returned twice. There is no try here,
        // so an unknown name throws to the caller.
        return db.Roles.Join(db.RolesGroups, r => r.Id, rg => rg.RoleId, (r, rg) => new { r, rg }).Join(groupList, h => h.rg.GroupId, g => g.Id, (h, g) => h.r).ToList();
    }
    public clsSession()
    {
        db = new DataClassesDataContext();
    }

    /// <summary>
    /// Only DeleteLostSess reads this value, to compute its purge cutoff.
    /// </summary>
    public const int sesstime = 1; //thời gian session 1p

    public bool isLogged(string uName)
    {
        // Any row for the name counts, whatever its IP or age, so a stale row still reports true
        // until DeleteLostSess removes it.
        if (db.tblSessions.Where(o => o.UserName.Equals(uName)).Count() > 0)
        {
            return true;
        }
        else
        {
            return false;
          
        }
    }

    //khởi tạo 1 session mới
    public void InsertSess(string uName, string ipAddress)
    {
        // Adds a new row without checking for an existing one, so repeated calls leave several
        // rows for the same user.
        Guid GuiSessionId = Guid.NewGuid();
        tblSession tsess = new tblSession();
        tsess.UserName = uName;
        tsess.LastClick = DateTime.Now;
        tsess.SessionID = GuiSessionId.ToString();
        db.tblSessions.InsertOnSubmit(tsess);
        db.SubmitChanges();
    }
	//cập nhật session hiện tại
    public void UpdateSess(string uName, string ipAddress)
    {
	    // Returns null when nothing matches, and the next line then throws, so call IsExitSess
	    // first, which uses the same filter. Only the first matching row is refreshed; any others
	    // keep their old LastClick.
	    tblSession sess = db.tblSessions.FirstOrDefault(o => o.UserName.Equals(uName) && (o.IpAddress == null || o.IpAddress.Equals(ipAddress)));
        sess.LastClick = DateTime.Now;
        db.SubmitChanges();
    }

    //xóa session
    public void DeleteSess(string uName, string ipAddress)
    {
        // Needs an exact IP match, with no IpAddress == null branch as in UpdateSess and
        // IsExitSess.
        var sessList = db.tblSessions.Where(o => o.UserName.Equals(uName) && o.IpAddress.Equals(ipAddress));
        db.tblSessions.DeleteAllOnSubmit(sessList);
        db.SubmitChanges();
    }
	//xóa session
    public void DeleteSess(string uName)
    {
        // Removes every row for the name, whatever its IP.
        var sessList = db.tblSessions.Where(o => o.UserName.Equals(uName));
        db.tblSessions.DeleteAllOnSubmit(sessList);
        db.SubmitChanges();
    }

    //dọn sạch session rác
    public void DeleteLostSess()
    {
        //so sánh thời gian ,ví dụ giờ 10h,10h-dethsesstime=9h =>sessiion nào truy cập < 9 thì coi là out
        var sess = db.tblSessions.Where(o => o.LastClick < DateTime.Now.AddMinutes(-sesstime));
        // With sesstime 1 at 10:00, the cutoff is 9:59, so a row last clicked at 9:58 is deleted
        // and one clicked at 9:59:30 is kept. The Count check only skips an empty submit.
        if(sess != null && sess.Count() > 0)
        {
            db.tblSessions.DeleteAllOnSubmit(sess);

            db.SubmitChanges();
        }
    }

    public List<tblSession> getNameOnlineList()
    {
        // Includes idle rows that have not been purged yet, and may hold several rows per user.
        return db.tblSessions.ToList();
    }

    //kiem tra session ton tai
    public bool IsExitSess(string uName, string ipAddress)
    {
        // Matches rows whose IpAddress equals the given value or is null, which is the filter
        // UpdateSess relies on.
        if (db.tblSessions.Where(o => o.UserName.Equals(uName) && (o.IpAddress == null || o.IpAddress.Equals(ipAddress))).Count() > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    public bool isTrueTab(string uName)
    {
        // Runs the same query as isLogged, so it gives the same answer for the same name.
        if (db.tblSessions.Where(o => o.UserName.Equals(uName)).Count() > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
