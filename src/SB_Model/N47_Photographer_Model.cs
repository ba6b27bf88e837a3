/*
 * Holds one record per project and user with an optional work-order number, a date, notes, a sort
 * index and completion state. Like the other per-project models, it only stores what callers
 * assign and checks none of it.
 */
using System;

namespace SB_Model
{
	/// <summary>
	/// 数据表“N47_Photographer”模型
	/// </summary>
	public class N47_Photographer_Model
	{
		private Guid _pr_id;
		private Guid _pr_pid;
		private Guid _pr_uid;
		/// <summary>
		/// int? lets "no number assigned" (null) be told apart from a real 0; callers need HasValue
		/// or a null check before doing arithmetic with it.
		/// </summary>
		private int? _pr_number;
		private DateTime _pr_date;
		private string _pr_note;
		private int _pr_index;
		/// <summary>
		/// pr_complete and pr_completeDate are set separately; neither setter touches the other
		/// field.
		/// </summary>
		private bool _pr_complete;
		/// <summary>
		/// Because the field is not nullable, a record with no completion time reads
		/// DateTime.MinValue.
		/// </summary>
		private DateTime _pr_completeDate;
		
		/// <summary>
		/// 图片安排制作单编码
		/// </summary>
		public Guid pr_id
		{
			get{ return this._pr_id; }
			set{ this._pr_id = value; }
		}	
		/// <summary>
		/// 项目编码
		/// </summary>
		public Guid pr_pid
		{
			get{ return this._pr_pid; }
			set{ this._pr_pid = value; }
		}	
		/// <summary>
		/// 用户编码
		/// </summary>
		public Guid pr_uid
		{
			get{ return this._pr_uid; }
			set{ this._pr_uid = value; }
		}	
		/// <summary>
		/// 工单编号
		/// </summary>
		public int? pr_number
		{
			get{ return this._pr_number; }
			set{ this._pr_number = value; }
		}	
		/// <summary>
		/// 日期
		/// </summary>
		public DateTime pr_date
		{
			get{ return this._pr_date; }
			set{ this._pr_date = value; }
		}	
		/// <summary>
		/// 备注
		/// </summary>
		public string pr_note
		{
			get{ return this._pr_note; }
			set{ this._pr_note = value; }
		}	
		/// <summary>
		/// 排序
		/// </summary>
		public int pr_index
		{
			get{ return this._pr_index; }
			set{ this._pr_index = value; }
		}	
		/// <summary>
		/// 是否已经完成
		/// </summary>
		public bool pr_complete
		{
			get{ return this._pr_complete; }
			set{ this._pr_complete = value; }
		}	
		/// <summary>
		/// 完成时间
		/// </summary>
		public DateTime pr_completeDate
		{
			get{ return this._pr_completeDate; }
			set{ this._pr_completeDate = value; }
		}	
		
	}
}
