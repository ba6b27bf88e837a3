using System;

namespace SB_Model
{
	/// <summary>
	/// 数据表“N47_Production”模型
	/// </summary>
	public class N47_Production_Model
	{
		/// <summary>
		/// Order for one project through pn_pid. It has a completion flag but no completion time.
		/// </summary>
		private Guid _pn_id;
		private Guid _pn_pid;
		private Guid _pn_uid;
		private DateTime _pn_date;
		private string _pn_note;
		private int _pn_index;
		/// <summary>
		/// This is false on a new instance until set.
		/// </summary>
		private bool _pn_complete;
		
		/// <summary>
		/// 工艺单编码
		/// </summary>
		public Guid pn_id
		{
			get{ return this._pn_id; }
			set{ this._pn_id = value; }
		}	
		/// <summary>
		/// 项目编码
		/// </summary>
		public Guid pn_pid
		{
			get{ return this._pn_pid; }
			set{ this._pn_pid = value; }
		}	
		/// <summary>
		/// 用户编码
		/// </summary>
		public Guid pn_uid
		{
			get{ return this._pn_uid; }
			set{ this._pn_uid = value; }
		}	
		/// <summary>
		/// 日期
		/// </summary>
		public DateTime pn_date
		{
			get{ return this._pn_date; }
			set{ this._pn_date = value; }
		}	
		/// <summary>
		/// 备注
		/// </summary>
		public string pn_note
		{
			get{ return this._pn_note; }
			set{ this._pn_note = value; }
		}	
		/// <summary>
		/// 排序
		/// </summary>
		public int pn_index
		{
			get{ return this._pn_index; }
			set{ this._pn_index = value; }
		}	
		/// <summary>
		/// 是否已经完成
		/// </summary>
		public bool pn_complete
		{
			get{ return this._pn_complete; }
			set{ this._pn_complete = value; }
		}	
		
	}
}
