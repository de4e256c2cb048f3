#!/usr/bin/env bash
# The remote-access gateway for runs and tests, started inside the loopback-only namespace: Debian's OpenSSH server on
# ADDR port 22, with one user (USER, password PASS) whose home DIR/home holds ./connected/<ID> for each monitor ID given.
# The gateway reaches monitor EPA<n> at its own 127.0.0.1:20000+n. Runs in the foreground until stopped.
# Usage: gateway.sh [ADDR [DIR [USER [PASS [ID...]]]]] (defaults 127.0.0.22, $TMPDIR/alvelix-gateway, alvelixgw,
# alvelixgw, EPA00042).
set -euo pipefail
ADDR=${1:-127.0.0.22}
DIR=${2:-${TMPDIR:-/tmp}/alvelix-gateway}
GWUSER=${3:-alvelixgw}
PASS=${4:-alvelixgw}
shift $(($# < 4 ? $# : 4))
[ $# -gt 0 ] || set -- EPA00042
mkdir -p "$DIR/home/connected" /run/sshd
id -u "$GWUSER" >/dev/null 2>&1 || useradd -M -s /bin/sh "$GWUSER"
usermod -d "$DIR/home" "$GWUSER"
echo "$GWUSER:$PASS" | chpasswd
for id in "$@"; do touch "$DIR/home/connected/$id"; done
chown -R "$GWUSER" "$DIR/home"
chmod 755 "$DIR"
[ -f "$DIR/hostkey" ] || ssh-keygen -q -t ed25519 -N "" -f "$DIR/hostkey"
cat > "$DIR/sshd_config" <<CFG
ListenAddress $ADDR:22
HostKey $DIR/hostkey
PidFile $DIR/sshd.pid
AllowUsers $GWUSER
PasswordAuthentication yes
KbdInteractiveAuthentication no
AuthorizedKeysFile none
AllowTcpForwarding local
X11Forwarding no
PrintMotd no
CFG
exec /usr/sbin/sshd -D -e -f "$DIR/sshd_config"
