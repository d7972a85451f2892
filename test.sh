#!/bin/bash
# 在空数据库与邮箱上启动站点并检查订阅
cd "$(dirname "$0")"
rm -rf mail src/App_Data/EvreTix.db
./start.sh > site.log 2>&1
trap 'kill $(cat *.pid) 2>/dev/null' EXIT
u=http://127.0.0.1:8080/Admin/QMail/SubscribeMail.aspx?type=news
for i in $(seq 60); do curl -sf $u > /dev/null && break; sleep 2; done
pass=0 fail=0
t() { if eval "$2"; then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL: $1"; fi; }
db() { sqlite3 src/App_Data/EvreTix.db "$1"; }
row() { db "SELECT State,Postfix,SubscribeToType,UserID FROM MailManage WHERE Email='$1'"; }
mail() { /usr/bin/python3 -c 'import email,email.policy as p,glob,sys
for f in glob.glob("mail/new/*"):
 m=email.message_from_binary_file(open(f,"rb"),policy=p.default)
 if m["to"]==sys.argv[1]: print(m["from"],m["subject"],m.get_content())' $1; }
up() { curl -s $u -d up=true --data-urlencode email=$1 "${@:2}"; }

p=$(curl -s $u)
v() { echo "$p" | sed -n "s/.*id=\"$1\" value=\"\([^\"]*\)\".*/\1/p"; }
r=$(curl -s $u --data-urlencode __VIEWSTATE=$(v __VIEWSTATE) --data-urlencode __EVENTVALIDATION=$(v __EVENTVALIDATION) -d Button1=1 --data-urlencode email=a+n@a.com)
t "a 表单订阅" '[[ $r == *提交成功* && $(ls mail/new | wc -l) == 1 && $(mail a+n@a.com) == "EvreTix <service@localhost> 邮件订阅确认 "*朋友*MailTo.aspx?Mail=a%2bn%40a.com* && $(row a+n@a.com) == 0\|a.com\|news\|0 ]]'

r=$(up A+N@a.com)
t "b 地址已存在" '[[ $r == *已存在* && $(db "SELECT COUNT(*) FROM MailManage") == 1 ]]'

db "INSERT INTO UserInfo VALUES(7,'bob','$(printf pw | sha256sum | tr a-f A-F | cut -c-64)')"
r=$(up bob@b.com -b 'Login=UserName=bob&UserPwd=pw')
r=$(up eve@b.com -b 'Login=UserName=bob&UserPwd=no')
t "c 登录用户" '[[ $(mail bob@b.com) == *bob，您好* && $(row bob@b.com) == *\|7 && $(row eve@b.com) == *\|0 ]]'

r=$(up bad)
t "d 地址格式错误" '[[ $r != *alert* && -z $(row bad) ]]'

kill $(cat smtp.pid)
r=$(up joe@c.com)
t "e 邮件发送失败" '[[ $r == *邮件发送失败* && -z $(row joe@c.com) ]]'

[ $fail = 0 ] || cat site.log
echo "$pass passed, $fail failed"
[ $fail = 0 ]
