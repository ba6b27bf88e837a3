using System;

namespace SB_Model
{
	/// <summary>
	/// 数据表“N47_User”模型
	/// </summary>
	public class N47_User_Model
	{
		/// <summary>
		/// Setters store values as given. Nothing here keeps u_user unique or u_pys in step with
		/// u_name.
		/// </summary>
		private Guid _u_id;
		private string _u_name;
		private string _u_sex;
		private string _u_user;
		private string _u_pass;
		private bool _u_islogin;
		/// <summary>
		/// u_isLogin and u_isAdmin are independent flags, and both are false on a new instance.
		/// </summary>
		private bool _u_isadmin;
		private int _u_index;
		private DateTime _u_cdate;
		/// <summary>
		/// This is a plain int that defaults to 0. No role values are defined in this class.
		/// </summary>
		private int _u_role;
		private string _u_pys;
		private string _u_note;
		
		/// <summary>
		/// 用户编码
		/// </summary>
		public Guid u_id
		{
			get{ return this._u_id; }
			set{ this._u_id = value; }
		}	
		/// <summary>
		/// 用户真实姓名
		/// </summary>
		public string u_name
		{
			get{ return this._u_name; }
			set{ this._u_name = value; }
		}	
		/// <summary>
		/// 用户性别
		/// </summary>
		public string u_sex
		{
			get{ return this._u_sex; }
			set{ this._u_sex = value; }
		}	
		/// <summary>
		/// 用户名
		/// </summary>
		public string u_user
		{
			get{ return this._u_user; }
			set{ this._u_user = value; }
		}	
		/// <summary>
		/// 登录密码
		/// </summary>
		public string u_pass
		{
			get{ return this._u_pass; }
			set{ this._u_pass = value; }
		}	
		/// <summary>
		/// 是否允许登录之后台
		/// </summary>
		public bool u_isLogin
		{
			get{ return this._u_islogin; }
			set{ this._u_islogin = value; }
		}	
		/// <summary>
		/// 是否超级管理员
		/// </summary>
		public bool u_isAdmin
		{
			get{ return this._u_isadmin; }
			set{ this._u_isadmin = value; }
		}	
		/// <summary>
		/// 排序
		/// </summary>
		public int u_index
		{
			get{ return this._u_index; }
			set{ this._u_index = value; }
		}	
		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime u_cdate
		{
			get{ return this._u_cdate; }
			set{ this._u_cdate = value; }
		}	
		/// <summary>
		/// 角色编码
		/// </summary>
		public int u_role
		{
			get{ return this._u_role; }
			set{ this._u_role = value; }
		}	
		/// <summary>
		/// 拼音缩写
		/// </summary>
		public string u_pys
		{
			get{ return this._u_pys; }
			set{ this._u_pys = value; }
		}	
		/// <summary>
		/// 用户备注
		/// </summary>
		public string u_note
		{
			get{ return this._u_note; }
			set{ this._u_note = value; }
		}	
		
	}
}
