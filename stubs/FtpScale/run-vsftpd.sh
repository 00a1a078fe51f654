#!/bin/bash
# Stand-in for a CL7200 scale's FTP server (its PLU/category images and movies): Debian's vsftpd
# on 127.0.0.1:21 (the program's FTP link always uses port 21), anonymous login ("anonymous",
# any password) with the scale's folders /image, /category_image and /movie writable.
# Needs root (port 21). Usage: stubs/FtpScale/run-vsftpd.sh [root dir, default /tmp/ftpscale]
set -e
ROOT="${1:-/tmp/ftpscale}"
mkdir -p "$ROOT/ftp" "$ROOT/empty"
for d in image category_image movie; do
    mkdir -p "$ROOT/ftp/$d"
    chown ftp "$ROOT/ftp/$d"
done
cat > "$ROOT/vsftpd.conf" <<CONF
listen=YES
listen_address=127.0.0.1
listen_port=21
background=NO
anonymous_enable=YES
local_enable=NO
write_enable=YES
no_anon_password=YES
anon_upload_enable=YES
anon_mkdir_write_enable=YES
anon_other_write_enable=YES
anon_world_readable_only=NO
anon_root=$ROOT/ftp
seccomp_sandbox=NO
secure_chroot_dir=$ROOT/empty
pasv_address=127.0.0.1
CONF
exec /usr/sbin/vsftpd "$ROOT/vsftpd.conf"
