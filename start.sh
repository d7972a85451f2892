#!/bin/sh
# 启动邮件服务器aiosmtpd、站点与nginx(127.0.0.1:8080)；停止: kill $(cat *.pid)
cd "$(dirname "$0")"
/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox mail & echo $! > smtp.pid
fastcgi-mono-server4 /applications=/:src /socket=tcp:127.0.0.1:9000 & echo $! > mono.pid
nginx -p "$PWD" -c nginx.conf
