<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_Materiel_Dataview.aspx.cs" Inherits="SB_admin_N47_Materiel_N47_Materiel_Dataview" %>
