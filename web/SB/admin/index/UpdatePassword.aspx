<%@ Page Language="C#" AutoEventWireup="true" CodeFile="UpdatePassword.aspx.cs" Inherits="SB_admin_index_UpdatePassword" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>修改密码</title>
</head>
<body>
    <form id="pwd" method="post" action="UpdatePassword.aspx">
        <p>原用户名：<input name="oldName" /></p>
        <p>原密码：<input name="oldPassword" type="password" /></p>
        <p>新用户名：<input name="newName" /></p>
        <p>新密码：<input name="newPassword" type="password" /></p>
        <p>确认新密码：<input name="newPasswordTow" type="password" /></p>
        <p><button type="submit">保存</button> <span id="msg"></span></p>
    </form>
    <script>
        document.getElementById('pwd').onsubmit = function () {
            var msg = document.getElementById('msg');
            fetch(this.action, { method: 'POST', body: new URLSearchParams(new FormData(this)) })
                .then(function (r) { return r.json(); })
                .then(function (d) { msg.textContent = d.state == 1 ? '修改成功！' : d.msg; })
                .catch(function () { msg.textContent = '修改失败！'; });
            return false;
        };
    </script>
</body>
</html>
