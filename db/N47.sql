-- db/N47.sql: schema of the print-shop back office database (Online_Mivinex), 15 tables.
-- Column names and types follow src/SB_Model and the DALs in src/SB_DAL; x_id is each table's
-- uniqueidentifier key, x_index its IDENTITY sort number. Guid.Empty and DateTime.MinValue are
-- stored as NULL. Only a note's lines (N47_DeliveryNoteDetails.dnd_dnid) cascade on delete; every
-- other foreign key blocks deleting a row that is still referenced.
-- The last batch adds the built-in administrator (u_id 9362790c-724c-440c-815d-68004aab9fa6,
-- u_isAdmin 1): login admin, password admin (u_pass = EncryptString.HashPassword("admin"), a salted hash).
-- Change both on the change-password page (web/SB/admin/index/UpdatePassword.aspx) after the first login.
USE [Online_Mivinex]
GO
CREATE TABLE [dbo].[N47_User] (
    [u_id] uniqueidentifier NOT NULL,
    [u_name] nvarchar(50) NULL,
    [u_sex] nvarchar(2) NULL,
    [u_user] nvarchar(50) NULL,
    [u_pass] nvarchar(100) NULL,
    [u_isLogin] bit NOT NULL DEFAULT ((0)),
    [u_isAdmin] bit NOT NULL DEFAULT ((0)),
    [u_index] int IDENTITY(1,1) NOT NULL,
    [u_cdate] datetime NULL,
    [u_role] int NULL,
    [u_pys] nvarchar(50) NULL,
    [u_note] nvarchar(500) NULL,
    CONSTRAINT [PK_N47_User] PRIMARY KEY ([u_id])
)
GO
CREATE TABLE [dbo].[N47_Customer] (
    [c_id] uniqueidentifier NOT NULL,
    [c_name] nvarchar(50) NULL,
    [c_linkman] nvarchar(50) NULL,
    [c_tel] nvarchar(50) NULL,
    [c_qq] nvarchar(50) NULL,
    [c_contact] nvarchar(50) NULL,
    [c_address] nvarchar(100) NULL,
    [c_note] nvarchar(50) NULL,
    [c_udate] datetime NULL,
    [c_index] int IDENTITY(1,1) NOT NULL,
    CONSTRAINT [PK_N47_Customer] PRIMARY KEY ([c_id])
)
GO
CREATE TABLE [dbo].[N47_Project] (
    [p_id] uniqueidentifier NOT NULL,
    [p_name] nvarchar(100) NULL,
    [p_customer] uniqueidentifier NULL,
    [p_depart] nvarchar(50) NULL,
    [p_linkman] nvarchar(50) NULL,
    [p_tel] nvarchar(50) NULL,
    [p_qq] nvarchar(50) NULL,
    [p_contact] nvarchar(50) NULL,
    [p_address] nvarchar(100) NULL,
    [p_index] int IDENTITY(1,1) NOT NULL,
    [p_orderTakers] uniqueidentifier NULL,
    [p_uid] uniqueidentifier NULL,
    [p_design] ntext NULL,
    [p_spe] nvarchar(100) NULL,
    [p_quantity] int NULL,
    [p_unit] nvarchar(50) NULL,
    [p_unitPrice] decimal(18, 2) NULL,
    [p_material] nvarchar(100) NULL,
    [p_internalMaterial] nvarchar(50) NULL,
    [p_outMaterial] nvarchar(50) NULL,
    [p_technology] nvarchar(100) NULL,
    [p_binding] nvarchar(50) NULL,
    [p_note] nvarchar(500) NULL,
    [p_cdate] datetime NULL,
    [p_program] datetime NULL,
    [p_production] datetime NULL,
    [p_materiel] datetime NULL,
    [p_dispatch] datetime NULL,
    [p_needPlanner] bit NOT NULL DEFAULT ((0)),
    [p_needImageText] bit NOT NULL DEFAULT ((0)),
    [p_needPhote] bit NOT NULL DEFAULT ((0)),
    [p_needServicer] bit NOT NULL DEFAULT ((0)),
    CONSTRAINT [PK_N47_Project] PRIMARY KEY ([p_id]),
    CONSTRAINT [FK_N47_Project_N47_Customer] FOREIGN KEY ([p_customer]) REFERENCES [dbo].[N47_Customer] ([c_id]),
    CONSTRAINT [FK_N47_Project_N47_User] FOREIGN KEY ([p_uid]) REFERENCES [dbo].[N47_User] ([u_id]),
    CONSTRAINT [FK_N47_Project_N47_User1] FOREIGN KEY ([p_orderTakers]) REFERENCES [dbo].[N47_User] ([u_id])
)
GO
CREATE TABLE [dbo].[N47_ImageText] (
    [it_id] uniqueidentifier NOT NULL,
    [it_pid] uniqueidentifier NULL,
    [it_uid] uniqueidentifier NULL,
    [it_date] datetime NULL,
    [it_note] ntext NULL,
    [it_index] int IDENTITY(1,1) NOT NULL,
    [it_complete] bit NOT NULL DEFAULT ((0)),
    [it_completeDate] datetime NULL,
    CONSTRAINT [PK_N47_ImageText] PRIMARY KEY ([it_id]),
    CONSTRAINT [FK_N47_ImageText_N47_Project] FOREIGN KEY ([it_pid]) REFERENCES [dbo].[N47_Project] ([p_id]),
    CONSTRAINT [FK_N47_ImageText_N47_User] FOREIGN KEY ([it_uid]) REFERENCES [dbo].[N47_User] ([u_id])
)
GO
CREATE TABLE [dbo].[N47_Photographer] (
    [pr_id] uniqueidentifier NOT NULL,
    [pr_pid] uniqueidentifier NULL,
    [pr_uid] uniqueidentifier NULL,
    [pr_number] int NULL,
    [pr_date] datetime NULL,
    [pr_note] ntext NULL,
    [pr_index] int IDENTITY(1,1) NOT NULL,
    [pr_complete] bit NOT NULL DEFAULT ((0)),
    [pr_completeDate] datetime NULL,
    CONSTRAINT [PK_N47_Photographer] PRIMARY KEY ([pr_id]),
    CONSTRAINT [FK_N47_Photographer_N47_Project] FOREIGN KEY ([pr_pid]) REFERENCES [dbo].[N47_Project] ([p_id]),
    CONSTRAINT [FK_N47_Photographer_N47_User] FOREIGN KEY ([pr_uid]) REFERENCES [dbo].[N47_User] ([u_id])
)
GO
CREATE TABLE [dbo].[N47_Planner] (
    [pl_id] uniqueidentifier NOT NULL,
    [pl_pid] uniqueidentifier NULL,
    [pl_uid] uniqueidentifier NULL,
    [pl_date] datetime NULL,
    [pl_note] ntext NULL,
    [pl_index] int IDENTITY(1,1) NOT NULL,
    [pl_complete] bit NOT NULL DEFAULT ((0)),
    [pl_completeDate] datetime NULL,
    CONSTRAINT [PK_N47_Planner] PRIMARY KEY ([pl_id]),
    CONSTRAINT [FK_N47_Planner_N47_Project] FOREIGN KEY ([pl_pid]) REFERENCES [dbo].[N47_Project] ([p_id]),
    CONSTRAINT [FK_N47_Planner_N47_User] FOREIGN KEY ([pl_uid]) REFERENCES [dbo].[N47_User] ([u_id])
)
GO
CREATE TABLE [dbo].[N47_Servicer] (
    [s_id] uniqueidentifier NOT NULL,
    [s_pid] uniqueidentifier NULL,
    [s_uid] uniqueidentifier NULL,
    [s_date] datetime NULL,
    [s_note] ntext NULL,
    [s_index] int IDENTITY(1,1) NOT NULL,
    [s_complete] bit NOT NULL DEFAULT ((0)),
    [s_completeDate] datetime NULL,
    CONSTRAINT [PK_N47_Servicer] PRIMARY KEY ([s_id]),
    CONSTRAINT [FK_N47_Servicer_N47_Project] FOREIGN KEY ([s_pid]) REFERENCES [dbo].[N47_Project] ([p_id]),
    CONSTRAINT [FK_N47_Servicer_N47_User] FOREIGN KEY ([s_uid]) REFERENCES [dbo].[N47_User] ([u_id])
)
GO
CREATE TABLE [dbo].[N47_Program] (
    [pm_id] uniqueidentifier NOT NULL,
    [pm_pid] uniqueidentifier NULL,
    [pm_uid] uniqueidentifier NULL,
    [pm_date] datetime NULL,
    [pm_note] ntext NULL,
    [pm_index] int IDENTITY(1,1) NOT NULL,
    [pm_complete] bit NOT NULL DEFAULT ((0)),
    CONSTRAINT [PK_N47_Program] PRIMARY KEY ([pm_id]),
    CONSTRAINT [FK_N47_Program_N47_Project] FOREIGN KEY ([pm_pid]) REFERENCES [dbo].[N47_Project] ([p_id]),
    CONSTRAINT [FK_N47_Program_N47_User] FOREIGN KEY ([pm_uid]) REFERENCES [dbo].[N47_User] ([u_id])
)
GO
CREATE TABLE [dbo].[N47_Production] (
    [pn_id] uniqueidentifier NOT NULL,
    [pn_pid] uniqueidentifier NULL,
    [pn_uid] uniqueidentifier NULL,
    [pn_date] datetime NULL,
    [pn_note] ntext NULL,
    [pn_index] int IDENTITY(1,1) NOT NULL,
    [pn_complete] bit NOT NULL DEFAULT ((0)),
    CONSTRAINT [PK_N47_Production] PRIMARY KEY ([pn_id]),
    CONSTRAINT [FK_N47_Production_N47_Project] FOREIGN KEY ([pn_pid]) REFERENCES [dbo].[N47_Project] ([p_id]),
    CONSTRAINT [FK_N47_Production_N47_User] FOREIGN KEY ([pn_uid]) REFERENCES [dbo].[N47_User] ([u_id])
)
GO
CREATE TABLE [dbo].[N47_Materiel] (
    [m_id] uniqueidentifier NOT NULL,
    [m_pid] uniqueidentifier NULL,
    [m_uid] uniqueidentifier NULL,
    [m_date] datetime NULL,
    [m_note] ntext NULL,
    [m_index] int IDENTITY(1,1) NOT NULL,
    [m_complete] bit NOT NULL DEFAULT ((0)),
    CONSTRAINT [PK_N47_Materiel] PRIMARY KEY ([m_id]),
    CONSTRAINT [FK_N47_Materiel_N47_Project] FOREIGN KEY ([m_pid]) REFERENCES [dbo].[N47_Project] ([p_id]),
    CONSTRAINT [FK_N47_Materiel_N47_User] FOREIGN KEY ([m_uid]) REFERENCES [dbo].[N47_User] ([u_id])
)
GO
CREATE TABLE [dbo].[N47_Dispatch] (
    [d_id] uniqueidentifier NOT NULL,
    [d_pid] uniqueidentifier NULL,
    [d_uid] uniqueidentifier NULL,
    [d_date] datetime NULL,
    [d_note] ntext NULL,
    [d_index] int IDENTITY(1,1) NOT NULL,
    [d_complete] bit NOT NULL DEFAULT ((0)),
    CONSTRAINT [PK_N47_Dispatch] PRIMARY KEY ([d_id]),
    CONSTRAINT [FK_N47_Dispatch_N47_Project] FOREIGN KEY ([d_pid]) REFERENCES [dbo].[N47_Project] ([p_id]),
    CONSTRAINT [FK_N47_Dispatch_N47_User] FOREIGN KEY ([d_uid]) REFERENCES [dbo].[N47_User] ([u_id])
)
GO
CREATE TABLE [dbo].[N47_WorkSchedule] (
    [ws_id] uniqueidentifier NOT NULL,
    [ws_pid] uniqueidentifier NULL,
    [ws_uid] uniqueidentifier NULL,
    [ws_date] datetime NULL,
    [ws_content] nvarchar(500) NULL,
    [ws_index] int IDENTITY(1,1) NOT NULL,
    [ws_note] ntext NULL,
    CONSTRAINT [PK_N47_WorkSchedule] PRIMARY KEY ([ws_id]),
    CONSTRAINT [FK_N47_WorkSchedule_N47_Project] FOREIGN KEY ([ws_pid]) REFERENCES [dbo].[N47_Project] ([p_id]),
    CONSTRAINT [FK_N47_WorkSchedule_N47_User] FOREIGN KEY ([ws_uid]) REFERENCES [dbo].[N47_User] ([u_id])
)
GO
CREATE TABLE [dbo].[N47_PrintForm] (
    [pf_id] uniqueidentifier NOT NULL,
    [pf_pid] uniqueidentifier NULL,
    [pf_index] int IDENTITY(1,1) NOT NULL,
    [pf_number] nvarchar(50) NULL,
    [pf_name] nvarchar(50) NULL,
    [pf_size] nvarchar(50) NULL,
    [pf_amount] nvarchar(50) NULL,
    [pf_sumAmout] nvarchar(50) NULL,
    [pf_cover] nvarchar(50) NULL,
    [pf_insidePages] nvarchar(50) NULL,
    [pf_other] nvarchar(50) NULL,
    [pf_bindingStyle] nvarchar(50) NULL,
    [pf_delivery] nvarchar(50) NULL,
    [pf_deliveryMode] nvarchar(50) NULL,
    [pf_note] ntext NULL,
    [pf_cdate] datetime NULL,
    [pf_money] decimal(18, 2) NULL,
    [pf_moneyP] decimal(18, 2) NULL,
    [pf_ProcessingCompany] nvarchar(50) NULL,
    CONSTRAINT [PK_N47_PrintForm] PRIMARY KEY ([pf_id]),
    CONSTRAINT [FK_N47_PrintForm_N47_Project] FOREIGN KEY ([pf_pid]) REFERENCES [dbo].[N47_Project] ([p_id])
)
GO
CREATE TABLE [dbo].[N47_DeliveryNote] (
    [dn_id] uniqueidentifier NOT NULL,
    [dn_number] nvarchar(50) NULL,
    [dn_index] int IDENTITY(1,1) NOT NULL,
    [dn_customer] uniqueidentifier NULL,
    [dn_address] nvarchar(100) NULL,
    [dn_delivery] nvarchar(50) NULL,
    [dn_date] datetime NULL,
    [dn_uid] uniqueidentifier NULL,
    [dn_note] nvarchar(50) NULL,
    CONSTRAINT [PK_N47_DeliveryNote] PRIMARY KEY ([dn_id]),
    CONSTRAINT [FK_N47_DeliveryNote_N47_Customer] FOREIGN KEY ([dn_customer]) REFERENCES [dbo].[N47_Customer] ([c_id]),
    CONSTRAINT [FK_N47_DeliveryNote_N47_User] FOREIGN KEY ([dn_uid]) REFERENCES [dbo].[N47_User] ([u_id])
)
GO
CREATE TABLE [dbo].[N47_DeliveryNoteDetails] (
    [dnd_id] uniqueidentifier NOT NULL,
    [dnd_dnid] uniqueidentifier NULL,
    [dnd_index] int IDENTITY(1,1) NOT NULL,
    [dnd_pid] uniqueidentifier NULL,
    [dnd_spe] nvarchar(100) NULL,
    [dnd_unit] nvarchar(50) NULL,
    [dnd_quantity] int NULL,
    [dnd_unitPrice] decimal(18, 2) NULL,
    CONSTRAINT [PK_N47_DeliveryNoteDetails] PRIMARY KEY ([dnd_id]),
    CONSTRAINT [FK_N47_DeliveryNoteDetails_N47_DeliveryNote] FOREIGN KEY ([dnd_dnid]) REFERENCES [dbo].[N47_DeliveryNote] ([dn_id]) ON DELETE CASCADE,
    CONSTRAINT [FK_N47_DeliveryNoteDetails_N47_Project] FOREIGN KEY ([dnd_pid]) REFERENCES [dbo].[N47_Project] ([p_id])
)
GO
INSERT INTO [dbo].[N47_User] ([u_id], [u_name], [u_sex], [u_user], [u_pass], [u_isLogin], [u_isAdmin], [u_cdate], [u_role], [u_pys], [u_note])
VALUES ('9362790c-724c-440c-815d-68004aab9fa6', N'管理员', N'男', N'admin', N'x7LqG/OcM/bUa578nH5GXjKaM27VyqwRNPwjS6X2U4vsfQ7U6ooBdtId+cbeGHEV', 1, 1, '2026-01-01 00:00:00', 0, N'gly', N'')
GO
