#!/usr/bin/env bash
# Makes the private network namespace that runs and tests use: its only interface is loopback, so the monitor
# discovery broadcast and the fixture host names never leave this machine. Prints the namespace's name.
set -euo pipefail
NS=alvelix
if ! ip netns list | grep -qw "$NS"; then
    ip netns add "$NS"
    ip netns exec "$NS" ip link set lo up
    ip netns exec "$NS" ip route add broadcast 255.255.255.255 dev lo
fi
mkdir -p "/etc/netns/$NS"
cat > "/etc/netns/$NS/hosts" <<HOSTS
127.0.0.1 localhost
127.0.1.1 $(hostname)
127.0.0.2 testfixture
127.0.0.3 setupfixture
127.0.0.4 dcwSetup
HOSTS
echo "$NS"
