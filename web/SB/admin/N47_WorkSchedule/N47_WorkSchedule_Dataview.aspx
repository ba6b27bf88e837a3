<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_WorkSchedule_Dataview.aspx.cs" Inherits="SB_admin_N47_WorkSchedule_N47_WorkSchedule_Dataview" %>
