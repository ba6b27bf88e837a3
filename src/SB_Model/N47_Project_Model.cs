/*
 * Holds one project record: customer and contact details, ownership, design and material
 * requirements, quantity and price, four DateTime values for the stage orders, and four flags for
 * optional services. Each value is a plain get/set property over a private field, with no
 * validation, defaults or cross-field rules. N47_PrintForm_Model, N47_Planner_Model and similar
 * models carry a Guid of the same type as p_id, and N47_Customer_Model.c_id has the same type as
 * p_customer. Nothing here enforces either link.
 */
using System;

namespace SB_Model
{
	/// <summary>
	/// 数据表“N47_Project”模型
	/// </summary>
	public class N47_Project_Model
	{
		/// <summary>
		/// p_id is Guid.Empty on a new object; nothing in this class generates one.
		/// </summary>
		private Guid _p_id;
		private string _p_name;
		/// <summary>
		/// Guid.Empty until assigned. The contact fields below are separate strings, so editing the
		/// customer record does not change them.
		/// </summary>
		private Guid _p_customer;
		private string _p_depart;
		private string _p_linkman;
		private string _p_tel;
		private string _p_qq;
		private string _p_contact;
		private string _p_address;
		private int _p_index;
		/// <summary>
		/// p_orderTakers and p_uid are both Guids with no rule relating them, so they may hold the
		/// same value or different values.
		/// </summary>
		private Guid _p_ordertakers;
		private Guid _p_uid;
		/// <summary>
		/// p_design and p_spe, like the material and technology fields below, are free text; both
		/// null and empty strings are accepted.
		/// </summary>
		private string _p_design;
		private string _p_spe;
		/// <summary>
		/// Nullable, unlike dnd_quantity in N47_DeliveryNoteDetails_Model, so "no quantity yet" is
		/// null rather than 0.
		/// </summary>
		private int? _p_quantity;
		private string _p_unit;
		/// <summary>
		/// decimal?, so a price can be absent. p_quantity * p_unitPrice gives null if either value
		/// is null, while 10 * 2.5m gives 25.0m.
		/// </summary>
		private decimal? _p_unitprice;
		private string _p_material;
		private string _p_internalmaterial;
		private string _p_outmaterial;
		private string _p_technology;
		private string _p_binding;
		private string _p_note;
		/// <summary>
		/// Non-nullable, so an unset creation time reads DateTime.MinValue.
		/// </summary>
		private DateTime _p_cdate;
		/// <summary>
		/// All four stage dates are non-nullable, so a stage with no date reads DateTime.MinValue,
		/// and a "not set" check has to compare against that value rather than null.
		/// </summary>
		private DateTime _p_program;
		private DateTime _p_production;
		private DateTime _p_materiel;
		private DateTime _p_dispatch;
		/// <summary>
		/// Four independent flags, all false on a new object; setting one only stores the value and
		/// neither creates nor removes the matching planner, image-text, photographer or servicer
		/// records.
		/// </summary>
		private bool _p_needplanner;
		private bool _p_needimagetext;
		private bool _p_needphote;
		private bool _p_needservicer;
		
		/// <summary>
		/// 项目编码
		/// </summary>
		public Guid p_id
		{
			get{ return this._p_id; }
			set{ this._p_id = value; }
		}	
		/// <summary>
		/// 项目名称
		/// </summary>
		public string p_name
		{
			get{ return this._p_name; }
			set{ this._p_name = value; }
		}	
		/// <summary>
		/// 客户编码
		/// </summary>
		public Guid p_customer
		{
			get{ return this._p_customer; }
			set{ this._p_customer = value; }
		}	
		/// <summary>
		/// 客户部门
		/// </summary>
		public string p_depart
		{
			get{ return this._p_depart; }
			set{ this._p_depart = value; }
		}	
		/// <summary>
		/// 客户联系人
		/// </summary>
		public string p_linkman
		{
			get{ return this._p_linkman; }
			set{ this._p_linkman = value; }
		}	
		/// <summary>
		/// 联系人电话
		/// </summary>
		public string p_tel
		{
			get{ return this._p_tel; }
			set{ this._p_tel = value; }
		}	
		/// <summary>
		/// 联系人QQ
		/// </summary>
		public string p_qq
		{
			get{ return this._p_qq; }
			set{ this._p_qq = value; }
		}	
		/// <summary>
		/// 联系方式
		/// </summary>
		public string p_contact
		{
			get{ return this._p_contact; }
			set{ this._p_contact = value; }
		}	
		/// <summary>
		/// 送货地址
		/// </summary>
		public string p_address
		{
			get{ return this._p_address; }
			set{ this._p_address = value; }
		}	
		/// <summary>
		/// 序号
		/// </summary>
		public int p_index
		{
			get{ return this._p_index; }
			set{ this._p_index = value; }
		}	
		/// <summary>
		/// 接单人
		/// </summary>
		public Guid p_orderTakers
		{
			get{ return this._p_ordertakers; }
			set{ this._p_ordertakers = value; }
		}	
		/// <summary>
		/// 用户编码
		/// </summary>
		public Guid p_uid
		{
			get{ return this._p_uid; }
			set{ this._p_uid = value; }
		}	
		/// <summary>
		/// 设计要求
		/// </summary>
		public string p_design
		{
			get{ return this._p_design; }
			set{ this._p_design = value; }
		}	
		/// <summary>
		/// 设计规格
		/// </summary>
		public string p_spe
		{
			get{ return this._p_spe; }
			set{ this._p_spe = value; }
		}	
		/// <summary>
		/// 数量
		/// </summary>
		public int? p_quantity
		{
			get{ return this._p_quantity; }
			set{ this._p_quantity = value; }
		}	
		/// <summary>
		/// 单位
		/// </summary>
		public string p_unit
		{
			get{ return this._p_unit; }
			set{ this._p_unit = value; }
		}	
		/// <summary>
		/// 单价
		/// </summary>
		public decimal? p_unitPrice
		{
			get{ return this._p_unitprice; }
			set{ this._p_unitprice = value; }
		}	
		/// <summary>
		/// 外加材料
		/// </summary>
		public string p_material
		{
			get{ return this._p_material; }
			set{ this._p_material = value; }
		}	
		/// <summary>
		/// 内部材料
		/// </summary>
		public string p_internalMaterial
		{
			get{ return this._p_internalmaterial; }
			set{ this._p_internalmaterial = value; }
		}	
		/// <summary>
		/// 外调材料
		/// </summary>
		public string p_outMaterial
		{
			get{ return this._p_outmaterial; }
			set{ this._p_outmaterial = value; }
		}	
		/// <summary>
		/// 工艺要求
		/// </summary>
		public string p_technology
		{
			get{ return this._p_technology; }
			set{ this._p_technology = value; }
		}	
		/// <summary>
		/// 装订方式
		/// </summary>
		public string p_binding
		{
			get{ return this._p_binding; }
			set{ this._p_binding = value; }
		}	
		/// <summary>
		/// 备注
		/// </summary>
		public string p_note
		{
			get{ return this._p_note; }
			set{ this._p_note = value; }
		}	
		/// <summary>
		/// 创建时间
		/// </summary>
		public DateTime p_cdate
		{
			get{ return this._p_cdate; }
			set{ this._p_cdate = value; }
		}	
		/// <summary>
		/// 程序单
		/// </summary>
		public DateTime p_program
		{
			get{ return this._p_program; }
			set{ this._p_program = value; }
		}	
		/// <summary>
		/// 工艺单
		/// </summary>
		public DateTime p_production
		{
			get{ return this._p_production; }
			set{ this._p_production = value; }
		}	
		/// <summary>
		/// 物料接收单
		/// </summary>
		public DateTime p_materiel
		{
			get{ return this._p_materiel; }
			set{ this._p_materiel = value; }
		}	
		/// <summary>
		/// 发货中心制作单
		/// </summary>
		public DateTime p_dispatch
		{
			get{ return this._p_dispatch; }
			set{ this._p_dispatch = value; }
		}	
		/// <summary>
		/// 是否需要策划
		/// </summary>
		public bool p_needPlanner
		{
			get{ return this._p_needplanner; }
			set{ this._p_needplanner = value; }
		}	
		/// <summary>
		/// 是否需要图文
		/// </summary>
		public bool p_needImageText
		{
			get{ return this._p_needimagetext; }
			set{ this._p_needimagetext = value; }
		}	
		/// <summary>
		/// 是否需要图片安排
		/// </summary>
		public bool p_needPhote
		{
			get{ return this._p_needphote; }
			set{ this._p_needphote = value; }
		}	
		/// <summary>
		/// 是否需要服务
		/// </summary>
		public bool p_needServicer
		{
			get{ return this._p_needservicer; }
			set{ this._p_needservicer = value; }
		}	
		
	}
}
