<%@ Page Language="C#" %>
<%@ Register TagPrefix="pe" Namespace="ProEdit2" Assembly="ProEdit2" %>
<html>
<head><title>ProEdit2 example: tree</title></head>
<body>
<form id="Form1" runat="server">
	<pe:Editor id="Categories" runat="server" Table="categories" Title="Categories" TreeParentID="parent_id" AllowNew="true" AllowEdit="true" AllowUpdate="true" AllowDelete="true" AllowCancel="true">
		<varchar Name="name" Title="Name" Required="true" TreeIndentText="&amp;nbsp;&amp;nbsp;&amp;nbsp;&amp;nbsp;"/>
		<int Name="parent_id" Title="Parent"/>
	</pe:Editor>
	<p><a href="Default.aspx">Books</a></p>
</form>
</body>
</html>
