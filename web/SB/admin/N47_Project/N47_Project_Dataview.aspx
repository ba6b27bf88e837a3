<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_Project_Dataview.aspx.cs" Inherits="SB_admin_N47_Project_N47_Project_Dataview" %>
