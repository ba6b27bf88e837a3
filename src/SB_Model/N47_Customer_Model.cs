using System;

namespace SB_Model
{
	/// <summary>
	/// 数据表“N47_Customer”模型
	/// </summary>
	public class N47_Customer_Model
	{
		/// <summary>
		/// Plain holder for one customer row. Every setter stores the value as given, so null or
		/// empty strings and duplicate names pass through unchanged.
		/// </summary>
		private Guid _c_id;
		private string _c_name;
		private string _c_linkman;
		private string _c_tel;
		private string _c_qq;
		private string _c_contact;
		private string _c_address;
		private string _c_note;
		/// <summary>
		/// This is not nullable, so an update time that was never set reads as DateTime.MinValue
		/// rather than null.
		/// </summary>
		private DateTime _c_udate;
		/// <summary>
		/// This is 0 until assigned. Nothing here keeps it unique among customers.
		/// </summary>
		private int _c_index;
		
		/// <summary>
		/// 客户编码
		/// </summary>
		public Guid c_id
		{
			get{ return this._c_id; }
			set{ this._c_id = value; }
		}	
		/// <summary>
		/// 客户名称
		/// </summary>
		public string c_name
		{
			get{ return this._c_name; }
			set{ this._c_name = value; }
		}	
		/// <summary>
		/// 联系人
		/// </summary>
		public string c_linkman
		{
			get{ return this._c_linkman; }
			set{ this._c_linkman = value; }
		}	
		/// <summary>
		/// 联系电话
		/// </summary>
		public string c_tel
		{
			get{ return this._c_tel; }
			set{ this._c_tel = value; }
		}	
		/// <summary>
		/// 联系QQ
		/// </summary>
		public string c_qq
		{
			get{ return this._c_qq; }
			set{ this._c_qq = value; }
		}	
		/// <summary>
		/// 联系方式
		/// </summary>
		public string c_contact
		{
			get{ return this._c_contact; }
			set{ this._c_contact = value; }
		}	
		/// <summary>
		/// 客户地址
		/// </summary>
		public string c_address
		{
			get{ return this._c_address; }
			set{ this._c_address = value; }
		}	
		/// <summary>
		/// 备注
		/// </summary>
		public string c_note
		{
			get{ return this._c_note; }
			set{ this._c_note = value; }
		}	
		/// <summary>
		/// 最近更新时间
		/// </summary>
		public DateTime c_udate
		{
			get{ return this._c_udate; }
			set{ this._c_udate = value; }
		}	
		/// <summary>
		/// 排序
		/// </summary>
		public int c_index
		{
			get{ return this._c_index; }
			set{ this._c_index = value; }
		}	
		
	}
}
