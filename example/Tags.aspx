<%@ Page Language="C#" %>
<%@ Register TagPrefix="pe" Namespace="ProEdit2" Assembly="ProEdit2" %>
<html>
<head><title>ProEdit2 example: tags</title></head>
<body>
<form id="Form1" runat="server">
	<pe:Editor id="BookTags" runat="server" Table="books" Title="Tags of the books" AllowEdit="true" AllowCancel="true">
		<varchar Name="title" Title="Title"/>
		<manytomany Name="tags" Title="Tags" Table="tags" ValueColumn="name" MiddleTable="book_tags" MiddlePK="book_id" MiddleFK="tag_id" Visible="Edit"/>
	</pe:Editor>
	<p><a href="Default.aspx">Books</a></p>
</form>
</body>
</html>
