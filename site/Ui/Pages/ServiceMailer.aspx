<%@ Page Language="C#" Inherits="BasePage" %>
<html>
<body>
    <h1>Service Form</h1>
    <p>Form No. <%= FormId %></p>
</body>
</html>
