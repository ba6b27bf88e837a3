<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_Planner_Dataview.aspx.cs" Inherits="SB_admin_N47_Planner_N47_Planner_Dataview" %>
