#!/usr/bin/env bash
# Installs what GarleVia needs on Debian, builds it, starts the stand-ins for its hosts and then
# runs the tests or one of the two programs (README.md). What it starts it stops on exit.
#   bash run.sh test    build and run all tests
#   bash run.sh 001     start 001 (e-mail push)
#   bash run.sh 002     start 002 (WeCom push)
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD
what=${1:-}
case $what in test|001|002) ;; *) sed -n '2,7p' "$0" >&2; exit 2 ;; esac
RUN=$ROOT/.run/$what   # the stand-ins' catalogs, mails and messages
SQL_PORT=${SQL_PORT:-14330} SMTP_PORT=${SMTP_PORT:-2525} WECOM_PORT=${WECOM_PORT:-18080}
WECOM_KEYS=${WECOM_KEYS:-demo-key,test-key}
export MONO_IOMAP=all NTLM_USER_FILE=$ROOT/stubs/sqlserver/ntlm_user

need=()
for p in mono-devel libmono-system-windows-forms4.0-cil libmono-system-data4.0-cil xvfb xauth gss-ntlmssp python3-aiosmtpd xdg-utils fonts-wqy-microhei; do
  dpkg-query -W -f='${Status}' "$p" 2>/dev/null | grep -q "ok installed" || need+=("$p")
done
if [ ${#need[@]} -gt 0 ]; then
  sudo=$([ "$(id -u)" = 0 ] || echo sudo)
  $sudo apt-get update -qq
  $sudo env DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}"
fi
dotnet build GarleVia.sln -nologo -v q

pids=()
trap 'for p in "${pids[@]}"; do kill "$p" 2>/dev/null || true; done' EXIT
[ "$what" = test ] && rm -rf "$RUN"
mkdir -p "$RUN/sqldata" "$RUN/maildir/"{tmp,new,cur} "$RUN/wecom"
/usr/bin/python3 stubs/sqlserver/tds_server.py --port "$SQL_PORT" --data "$RUN/sqldata" & pids+=($!)
/usr/bin/python3 -m aiosmtpd -n -l "127.0.0.1:$SMTP_PORT" -c aiosmtpd.handlers.Mailbox "$RUN/maildir" & pids+=($!)
/usr/bin/python3 stubs/wecom/webhook_server.py --port "$WECOM_PORT" --dir "$RUN/wecom" --keys "$WECOM_KEYS" & pids+=($!)
for port in "$SQL_PORT" "$SMTP_PORT" "$WECOM_PORT"; do
  for _ in $(seq 50); do (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.2; done
done

# 002 posts to the webhook address in its config: point it at the stand-in.
webhook() {
  sed -i "s|key=\"webhook\" value=\"[^\"]*\"|key=\"webhook\" value=\"http://127.0.0.1:$WECOM_PORT/cgi-bin/webhook/send?key=@keyid\"|" "$1"
}
# Without a display the windows go to a virtual one.
display() { if [ -n "${DISPLAY:-}" ] && [ "$what" != test ]; then "$@"; else xvfb-run -a -s "-screen 0 1280x800x24" "$@"; fi; }

if [ "$what" = test ]; then
  export GARLEVIA_SQLSERVER="127.0.0.1,$SQL_PORT" GARLEVIA_SMTP_PORT=$SMTP_PORT GARLEVIA_MAILDIR=$RUN/maildir \
    GARLEVIA_WECOM_DIR=$RUN/wecom GARLEVIA_WECOM_KEY=${WECOM_KEYS##*,}
  rc=0 out=$RUN/xunit.log
  for t in 001 002; do
    dir=tests/${t}_GarleVia.Tests/bin/Debug/net48
    [ $t = 002 ] && webhook "$dir/GarleVia002.Tests.dll.config"
    (cd "$dir" && display mono xunit.console.exe "GarleVia$t.Tests.dll") 2>&1 | tee -a "$out" || rc=1
  done
  awk '/Total: [0-9]+, Errors/ { gsub(",", ""); t += $3; e += $5; f += $7; s += $9 }
       END { printf "%d passed, %d failed, %d skipped\n", t - e - f - s, e + f, s }' "$out"
  exit $rc
fi
dir=${what}_GarleVia/bin/Debug/net48
[ "$what" = 002 ] && webhook "$dir/GarleVia.exe.config"
echo "Stand-ins: SQL Server 127.0.0.1,$SQL_PORT (catalogs in $RUN/sqldata), SMTP 127.0.0.1:$SMTP_PORT" \
  "(mails in $RUN/maildir), WeCom webhook keys $WECOM_KEYS (messages in $RUN/wecom)"
cd "$dir" && display mono GarleVia.exe
