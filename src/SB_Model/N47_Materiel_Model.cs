using System;

namespace SB_Model
{
	/// <summary>
	/// 数据表“N47_Materiel”模型
	/// </summary>
	public class N47_Materiel_Model
	{
		/// <summary>
		/// Order for one project through m_pid. Like the dispatch order it has a completion flag
		/// but no completion time.
		/// </summary>
		private Guid _m_id;
		private Guid _m_pid;
		private Guid _m_uid;
		private DateTime _m_date;
		private string _m_note;
		private int _m_index;
		/// <summary>
		/// This is false on a new instance until set.
		/// </summary>
		private bool _m_complete;
		
		/// <summary>
		/// 物料接收单编码
		/// </summary>
		public Guid m_id
		{
			get{ return this._m_id; }
			set{ this._m_id = value; }
		}	
		/// <summary>
		/// 项目编码
		/// </summary>
		public Guid m_pid
		{
			get{ return this._m_pid; }
			set{ this._m_pid = value; }
		}	
		/// <summary>
		/// 用户编码
		/// </summary>
		public Guid m_uid
		{
			get{ return this._m_uid; }
			set{ this._m_uid = value; }
		}	
		/// <summary>
		/// 日期
		/// </summary>
		public DateTime m_date
		{
			get{ return this._m_date; }
			set{ this._m_date = value; }
		}	
		/// <summary>
		/// 备注
		/// </summary>
		public string m_note
		{
			get{ return this._m_note; }
			set{ this._m_note = value; }
		}	
		/// <summary>
		/// 排序
		/// </summary>
		public int m_index
		{
			get{ return this._m_index; }
			set{ this._m_index = value; }
		}	
		/// <summary>
		/// 是否已经完成
		/// </summary>
		public bool m_complete
		{
			get{ return this._m_complete; }
			set{ this._m_complete = value; }
		}	
		
	}
}
