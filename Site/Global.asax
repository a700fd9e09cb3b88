<%@ Application Language="C#" Inherits="global_asax" %>
