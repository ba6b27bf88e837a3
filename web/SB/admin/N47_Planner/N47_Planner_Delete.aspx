<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_Planner_Delete.aspx.cs" Inherits="SB_admin_N47_Planner_N47_Planner_Delete" %>
