-- FieldServer service system data (031): configuration backups, permissions, tokens and user
-- settings.
CREATE TABLE IF NOT EXISTS cp_config (
    id              uuid PRIMARY KEY,
    backup_datetime timestamp(6) NOT NULL,
    config_type     text,
    backup_data     text
);

CREATE TABLE IF NOT EXISTS cp_permission (
    type            varchar(50) NOT NULL,
    entity_name     varchar(255) NOT NULL,
    permission_name varchar(255) NOT NULL,
    PRIMARY KEY (type, entity_name, permission_name)
);

CREATE TABLE IF NOT EXISTS cp_token (
    token_string       varchar(255) PRIMARY KEY,
    user_name          varchar(255),
    expiration         timestamp(6) NOT NULL,
    is_win_admin_token varchar(1)
);

CREATE TABLE IF NOT EXISTS cp_user_settings (
    user_name     varchar(255) PRIMARY KEY,
    user_settings text
);
