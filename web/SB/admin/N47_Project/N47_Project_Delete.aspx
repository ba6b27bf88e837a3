<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_Project_Delete.aspx.cs" Inherits="SB_admin_N47_Project_N47_Project_Delete" %>
